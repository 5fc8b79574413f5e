/*
 * Plays each job of the game end to end through xUnit tests. The Partie base constructor restarts
 * the host at scene 0 with a deleted prefs file before every test. Each test then drives the host
 * with text commands through Run. It reads results from scene objects found by name or tag, from
 * the singletons' fields, and from the text that "show" returns. The tests run one at a time,
 * because the Partie file turns off test parallelization for the assembly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of the game, through the scenes that host/ builds.</summary>
public class Jobs : Partie
{
    [Fact]
    public void MenuShowsTheSavedHighScoreAndPunchesPlay()
    {
        // The constructor has already started the host, so the prefs file is written first and the
        // host is started again to read it.
        File.WriteAllText(prefs, "highScorePrefs=42\n");
        Host.Start(false, false);
        Assert.Equal("HighScore : 42", Texte("highScoreText"));
        // The play button is expected to start at a scale other than 1 and to reach 1 within one
        // second of waiting.
        Assert.NotEqual(1f, GameObject.Find("boutonPlay").transform.localScale.x);
        Run("wait 1");
        Assert.Equal(1f, GameObject.Find("boutonPlay").transform.localScale.x);
    }

    [Fact]
    public void PlayLoadsTheGameAtLevelOne()
    {
        // Level 3 is set first so that a level of 1 afterwards shows that Play resets it.
        niveauVariable.Instance.niveau = 3;
        Run("click buttonPlay");
        Assert.Equal(1, Engine.scene);
        Assert.Equal(1, niveauVariable.Instance.niveau);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Run("click buttonQuit");
        Assert.True(Host.quit);
    }

    /// <summary>
    /// Each row gives the level, the block count expected from both the counter and the blocParent
    /// tag, and the number of blocNoir clones; level 3 has 112 blocks and no black ones.
    /// </summary>
    [Theory]
    [InlineData(1, 24, 2)]
    [InlineData(2, 28, 4)]
    [InlineData(3, 112, 0)]
    public void LevelsBuildTheirGridAndCountTaggedBlocks(int niveau, int compte, int noirs)
    {
        Niveau(niveau);
        Assert.Equal(compte, GenerationBloc.Instance.compteurBloc);
        Assert.Equal(compte, Blocs.Length);
        Assert.Equal(noirs, Engine.objects.Count(o => o.name == "blocNoir(Clone)"));
    }

    [Fact]
    public void BallWaitsThenSpaceLaunchesIt()
    {
        Run("click buttonPlay", "wait 0.5");
        Assert.NotNull(GameObject.Find("barreSpaceTitle"));
        Assert.Equal(0f, Rb.velocity.y);
        Run("key Space");
        Assert.Null(GameObject.Find("barreSpaceTitle"));
        // The horizontal sign is not fixed, so only its size is checked; the launch velocity is
        // expected to be (±2.5, -5).
        Assert.Equal((2.5f, -5f), (Mathf.Abs(Rb.velocity.x), Rb.velocity.y));
    }

    [Fact]
    public void BallBounceOffThePaddleGrowsWithTheDistanceToItsCentre()
    {
        Run("click buttonPlay");
        // The paddle sits at x 0 here, so a ball at 0.4 is 0.4 off its centre and bounces at x
        // speed 2 and y speed 5; at -0.2 it bounces at -1, which is five times the offset each
        // time.
        Lancer(0.4f, -3.7f);
        Run("hit player");
        Assert.Equal(2f, Rb.velocity.x, 3);
        Assert.Equal(5f, Rb.velocity.y, 3);
        Balle.transform.position = new Vector3(-0.2f, -3.7f, 0);
        // The returned sound list should read two paddle bounces and then the wall sound for
        // bordHaut, in that order.
        Assert.Contains("bruitRebondPlayer, bruitRebondPlayer, bruitRebond\n", Run("hit player", "hit bordHaut", "show"));
        Assert.Equal(-1f, Rb.velocity.x, 3);
    }

    [Fact]
    public void BlockHitTakesDamageOffThenBreaksOnce()
    {
        Run("click buttonPlay");
        GameObject rose = Blocs[0];
        Toucher(rose);
        // After one hit the resistance text reads 1 and the counter stays at 24, so the block is
        // still standing.
        Assert.Equal("1", rose.GetComponent<BlocBehaviour>().numeroResistancetext.text);
        Assert.Equal(24, GenerationBloc.Instance.compteurBloc);
        Toucher(rose, "collGauche");
        Assert.Equal((1, 1, 23), (XPVariables.Instance.score, XPVariables.Instance.XPActu, GenerationBloc.Instance.compteurBloc));
        // A third hit finds no enabled collider, so a broken block cannot be counted twice.
        Assert.Contains("no enabled collider", Toucher(rose, "collHaut"));
        Run("wait 1");
        Assert.Equal(0f, rose.transform.localScale.x);
    }

    [Fact]
    public void ClearedLevelsLeadToTheNextAndLevelThreeToVictory()
    {
        Run("click buttonPlay");
        // Zeroing every level 1 block is expected to load level 2 in the same scene 1 with 28
        // blocks, which matches the second theory row.
        foreach (GameObject bloc in Blocs)
        {
            bloc.GetComponent<BlocBehaviour>().numeroResistance = 0;
        }
        Run("wait 0.5");
        Assert.Equal((1, 2, 28), (Engine.scene, niveauVariable.Instance.niveau, GenerationBloc.Instance.compteurBloc));
        Niveau(3);
        XPVariables.Instance.score = 30;
        // With the counter forced to 0 on level 3, the victory scene (3) is expected, showing the
        // score of 30 as the high score as well.
        GenerationBloc.Instance.compteurBloc = 0;
        Run("wait 0.1");
        Assert.Equal(3, Engine.scene);
        Assert.Equal(("Score : 30", "HighScore : 30"), (Texte("scoreText"), Texte("highScoreText")));
    }

    [Fact]
    public void FallsCostLivesAndTheLastOneEndsTheGame()
    {
        Run("click buttonPlay");
        // A launched ball placed at y -4.4 should cost a life within 0.1 s: lives go from 3 to 2,
        // the game-over sound plays, the camera x leaves 0 and the ball is held again.
        Lancer(0, -4.4f);
        string ecran = Run("wait 0.1", "show");
        Assert.Contains("Vie : 2", ecran);
        Assert.Contains("bruitGameOver", ecran);
        Assert.NotEqual(0f, GameObject.Find("Main Camera").transform.position.x);
        Assert.Equal(0f, Rb.velocity.y);
        // Each launch followed by 2 seconds is expected to cost one more life, so the last two
        // lives run out and scene 2 loads.
        Run("key Space", "wait 2", "key Space", "wait 2");
        Assert.Equal(2, Engine.scene);
        Assert.Equal("Niveau \natteint : 1", Texte("niveauMaxText"));
        Assert.Equal(("Score : 0", "HighScore : 0"), (Texte("scoreText"), Texte("highScoreText")));
    }

    [Fact]
    public void HighScoreIsSavedOncePassedAndKeptAcrossRuns()
    {
        // The high score stays at 50 while the score is 10, is replaced once the score reaches 60,
        // and is read back by a fresh host start.
        File.WriteAllText(prefs, "highScorePrefs=50\n");
        Run("click buttonPlay");
        XPVariables.Instance.score = 10;
        Run("wait 0.02");
        Assert.Equal(50, PlayerPrefs.GetInt("highScorePrefs"));
        XPVariables.Instance.score = 60;
        Run("wait 0.02");
        Host.Start(false, false);
        Assert.Equal("HighScore : 60", Texte("highScoreText"));
    }

    [Fact]
    public void EscapePausesBallAndPaddleWithThePanelUp()
    {
        Run("click buttonPlay");
        Lancer(0, 0);
        // The mouse moves while the game is paused; the paddle must stay at x 0 and the ball must
        // keep its position until the second Escape.
        Run("key Escape", "mouse 1500");
        Vector3 balle = Balle.transform.position;
        Assert.Contains("panels up: panelOverlay, panelPause", Run("wait 0.5", "show"));
        Assert.Equal(balle, Balle.transform.position);
        Assert.Equal(0f, Player.transform.position.x);
        Run("key Escape", "wait 0.1");
        Assert.True(Balle.transform.position.y < balle.y);
        Assert.True(Player.transform.position.x > 0);
    }

    [Fact]
    public void FullXPBringsTheUpgradeEvent()
    {
        Run("click buttonPlay");
        XPVariables.Instance.XPActu = 4;
        Run("wait 0.02");
        Assert.Equal((4f, 10f), (GameObject.Find("sliderXP").GetComponent<Slider>().value, GameObject.Find("sliderXP").GetComponent<Slider>().maxValue));
        // Reaching the maximum of 10 opens panelExp with its sound, sets pauseExp, resets XP to 0
        // and raises the maximum to 25.
        XPVariables.Instance.XPActu = 10;
        string ecran = Run("wait 0.04", "show");
        Assert.Contains("panelExp", ecran);
        Assert.Contains("bruitXP", ecran);
        Assert.True(gameManager.Instance.pauseExp);
        Assert.Equal((0, 25f), (XPVariables.Instance.XPActu, XPVariables.Instance.XPMax));
    }

    /// <summary>
    /// Each row gives a card, the paddle size, the ball damage and the fire charges expected after
    /// it; only Carte1 moves the size off 1.25.
    /// </summary>
    [Theory]
    [InlineData("Carte1", 1.5f, 1, 0)]
    [InlineData("Carte2", 1.25f, 2, 0)]
    [InlineData("Carte3", 1.25f, 1, 1)]
    public void EachCardUpgradesThenEndsTheEvent(string carte, float taille, int degats, int feux)
    {
        Run("click buttonPlay");
        XPVariables.Instance.XPActu = 10;
        Run("wait 0.04", "click AnimCarte1", "wait 0.5");
        // After the reveal click and half a second, fond1 is expected to be fully transparent.
        Assert.Equal(0f, GameObject.Find("fond1").GetComponent<Image>().color.a);
        Run("click " + carte);
        Assert.Equal(taille, XPVariables.Instance.taillePlayer, 3);
        Assert.Equal((degats, feux), (XPVariables.Instance.degatBall, XPVariables.Instance.nombreFeuCapacite));
        Assert.Null(GameObject.Find("panelExp"));
        Assert.False(gameManager.Instance.pauseExp || expBehaviour.Instance.eventExpLance);
    }

    [Fact]
    public void FireDoublesTheBallForOneAndAHalfSeconds()
    {
        Run("click buttonPlay");
        XPVariables.Instance.nombreFeuCapacite = 1;
        Lancer(0.4f, -3.7f);
        Run("hit player", "key E");
        // With one fire charge, E turns the ball red, turns on its trail and doubles its y speed
        // from 5 to 10; after 1.5 s all three go back.
        Assert.Equal((Color.red, true, 10f), (Balle.GetComponent<SpriteRenderer>().color, Balle.GetComponent<TrailRenderer>().enabled, Rb.velocity.y));
        Assert.Equal(0, XPVariables.Instance.nombreFeuCapacite);
        Run("wait 1.5");
        Assert.Equal((Color.white, false, 5f), (Balle.GetComponent<SpriteRenderer>().color, Balle.GetComponent<TrailRenderer>().enabled, Rb.velocity.y));
    }

    [Fact]
    public void PaddleFollowsTheMouseWithinTheWalls()
    {
        Run("click buttonPlay", "mouse 1068");
        Assert.Equal(1f, Player.transform.position.x, 3);
        Run("mouse 0");
        // At mouse 0 the paddle stops at the left limit -3.58 plus half its 1.25 width (0.625); at
        // size 2 it stops at 2.58, which is 3.58 less half of 2.
        Assert.Equal(-3.58f + 0.625f, Player.transform.position.x, 3);
        XPVariables.Instance.taillePlayer = 2;
        Run("mouse 1920");
        Assert.Equal(2.58f, Player.transform.position.x, 3);
        Assert.Equal(2f, Player.transform.localScale.x);
        Assert.Equal("Taille du joueur : 2", Texte("statTaillePlayer"));
    }

    [Fact]
    public void HudShowsTheGameState()
    {
        Run("click buttonPlay");
        XPVariables.Instance.score = 3;
        XPVariables.Instance.XPActu = 3;
        string ecran = Run("wait 0.04", "show");
        // Show prints texts in quotes; the HUD spells "High Score" with a space, unlike the menu's
        // "HighScore", and "3"/"10" are the XP value and maximum.
        foreach (string texte in new[] { "\"Score : 3\"", "\"High Score : 3\"", "\"3\"", "\"10\"", "\"Vie : 3\"", "\"Niveau : 1\"" })
        {
            Assert.Contains(texte, ecran);
        }
    }

    [Fact]
    public void GameOverAndVictoryGoBackToTheMenu()
    {
        Run("click buttonPlay");
        gameManager.Instance.GameOver();
        Run("wait 0.02", "click buttonMenuPrincipal");
        Assert.Equal(0, Engine.scene);
        gameManager.Instance.WinFinal();
        Run("wait 0.02", "click buttonMenuPrincipal");
        Assert.Equal(0, Engine.scene);
    }

    [Fact]
    public void DropdownSampleShowsTheChoiceOrAnError()
    {
        // The second flag starts the dropdown sample instead of the game.
        Host.Start(false, true);
        Run("click OnButtonClick");
        Assert.Equal("Error: Please make a selection", Texte("text"));
        Run("pick dropdownWithoutPlaceholder 1", "pick dropdownWithPlaceholder 2", "click OnButtonClick");
        Assert.Equal("Selected values:\n1 - 2", Texte("text"));
    }

    [Fact]
    public void TranslateBallWaitsLaunchesAndTurnsByTags()
    {
        // Loads level 1 with the translating ball variant in place of the Rigidbody ball.
        Niveau(1, true);
        Vector3 depart = Balle.transform.position;
        Run("wait 0.5");
        Assert.Equal(depart, Balle.transform.position);
        Run("key Space");
        int bloc = 0;
        // Each entry pairs a target with the direction sign expected after the hit; block sides
        // use a fresh block each time, so no block takes two hits.
        foreach ((string cible, float dx, float dy) in new (string, float, float)[] { ("bordHaut", 0, -1f), ("player", 0, 1f), ("bordGauche", 1f, 0), ("bordDroite", -1f, 0), ("collBas", 0, -1f), ("collHaut", 0, 1f), ("collDroite", 1f, 0), ("collGauche", -1f, 0) })
        {
            Balle.transform.position = new Vector3(0, 0, 0);
            if (cible.StartsWith("coll"))
            {
                Toucher(Blocs[bloc++], cible);
            }
            else
            {
                Run("hit " + cible);
            }
            Vector3 pas = Balle.transform.position;
            // An axis with an expected 0 always passes, while a nonzero axis passes only if the
            // ball moved that way from the origin.
            Assert.Equal((dx, dy), (dx * pas.x > 0 ? dx : 0, dy * pas.y > 0 ? dy : 0));
        }
        // A ball placed at y -5 should cost one life within a frame.
        Balle.transform.position = new Vector3(0, -5, 0);
        Run("wait 0.02");
        Assert.Equal(2, gameManager.Instance.vie);
    }
}
