/*
 * Tests the rules under those jobs: the XP maximum growing at each level up, where damage comes
 * from, how the two pause flags interact with the paddle and both ball kinds, and when a stuck
 * ball is respawned.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class Regles : Partie
{
    [Fact]
    public void XPMaxGrowsAtEachLevelUpAndACardLetsTheNextOneStart()
    {
        Run("click buttonPlay");
        XPVariables.Instance.XPActu = 10;
        // Carte2 is picked to end the first upgrade event; the next event at 25 XP is expected to
        // raise the maximum to 63, reset XP and leave tourEnCours false.
        Run("wait 0.04", "click Carte2");
        XPVariables.Instance.XPActu = 25;
        Run("wait 0.04");
        Assert.NotNull(GameObject.Find("panelExp"));
        Assert.Equal((63f, 0, false), (XPVariables.Instance.XPMax, XPVariables.Instance.XPActu, XPVariables.Instance.tourEnCours));
    }

    [Fact]
    public void DamageComesFromDegatBallAndABrokenBlockCountsOnce()
    {
        Niveau(3);
        XPVariables.Instance.degatBall = 2;
        // A hit with degatBall 2 should leave the resistance text at 3. A negative resistance
        // should lower the counter from 112 only to 111, so the block is counted once.
        GameObject orange = Blocs.First(b => b.GetComponent<BlocBehaviour>().id == 3);
        Toucher(orange);
        Assert.Equal("3", orange.GetComponent<BlocBehaviour>().numeroResistancetext.text);
        orange.GetComponent<BlocBehaviour>().numeroResistance = -3;
        Run("wait 0.5");
        Assert.Equal((111, 4), (GenerationBloc.Instance.compteurBloc, XPVariables.Instance.score));
    }

    [Fact]
    public void PauseButtonAndEscapeToggleTheSameFlagAndTheUpgradePauseHoldsThePaddle()
    {
        // Escape and the pause button flip the same pauseMode flag, so one of each in either order
        // leaves it off.
        Run("click buttonPlay", "key Escape", "click buttonPause");
        Assert.False(gameManager.Instance.pauseMode);
        Run("click buttonPause", "key Escape");
        Assert.False(gameManager.Instance.pauseMode);
        // The upgrade pause alone also keeps the paddle at x 0 while the mouse moves.
        gameManager.Instance.pauseExp = true;
        Run("mouse 1500");
        Assert.Equal(0f, Player.transform.position.x);
    }

    [Fact]
    public void TranslateBallPausesKeepTheDirectionAndTheBouncesMadeMeanwhile()
    {
        Niveau(1, true);
        Run("key Space", "key Escape");
        Vector3 gel = Balle.transform.position;
        Run("wait 0.2");
        Assert.Equal(gel, Balle.transform.position);
        // A paddle hit during the Escape pause should take effect once the game resumes, sending
        // the ball upward and sideways.
        Run("hit player", "key Escape", "wait 0.5");
        Assert.True(Balle.transform.position.y > gel.y && Balle.transform.position.x != gel.x);
        gameManager.Instance.pauseExp = true;
        Run("wait 0.02");
        gel = Balle.transform.position;
        Run("wait 0.2");
        Assert.Equal(gel, Balle.transform.position);
        // A top-wall bounce made during the upgrade pause should send the ball downward once that
        // pause ends.
        Run("hit bordHaut");
        gameManager.Instance.pauseExp = false;
        Run("wait 0.5");
        Assert.True(Balle.transform.position.y < gel.y && Balle.transform.position.x != gel.x);
        Run("hit player", "key Escape");
        // An upgrade pause started and ended inside an Escape pause must not lose the upward
        // direction from the paddle hit.
        gameManager.Instance.pauseExp = true;
        Run("wait 0.02");
        gameManager.Instance.pauseExp = false;
        gel = Balle.transform.position;
        Run("key Escape", "wait 0.2");
        Assert.True(Balle.transform.position.y > gel.y);
    }

    [Fact]
    public void BallStuckWithNoVerticalSpeedRespawnsUnlessTheLastContactWasThePaddle()
    {
        Run("click buttonPlay");
        Lancer(0, 0);
        Run("hit player");
        // A purely horizontal speed after the paddle is left alone; after a wall contact the ball
        // is expected back on hold with x speed 0.
        Rb.velocity = new Vector2(3, 0);
        Run("wait 0.1");
        Assert.Null(GameObject.Find("barreSpaceTitle"));
        Run("hit bordGauche");
        Assert.NotNull(GameObject.Find("barreSpaceTitle"));
        Assert.Equal(0f, Rb.velocity.x);
    }

    [Fact]
    public void UpgradePauseRespawnsTheBallOnceAndEWithoutChargeDoesNothing()
    {
        Run("click buttonPlay");
        Lancer(0.4f, -3.7f);
        // With no fire charge, E leaves the ball white at y speed 5.
        Run("hit player", "key E");
        Assert.Equal((Color.white, 5f), (Balle.GetComponent<SpriteRenderer>().color, Rb.velocity.y));
        gameManager.Instance.pauseExp = true;
        Run("wait 0.04");
        // Once the upgrade pause has held the ball, it stays at the same spot with y speed 0 for
        // the next half second.
        Vector3 attente = Balle.transform.position;
        Run("wait 0.5");
        Assert.Equal(attente, Balle.transform.position);
        Assert.Equal(0f, Rb.velocity.y);
    }
}
