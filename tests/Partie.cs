using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host afresh at scene 0, with its own PlayerPrefs file, and drives it with
/// the host's own commands.
/// </summary>
public abstract class Partie
{
    protected static readonly string prefs = Path.Combine(Path.GetTempPath(), "breakout-tests.prefs");

    protected Partie()
    {
        PlayerPrefs.path = prefs;
        File.Delete(prefs);
        Host.Start(false, false);
    }

    protected static string Run(params string[] commands) => string.Concat(commands.Select(Host.Command));

    protected static string Texte(string nom) => GameObject.Find(nom).GetComponentInChildren<TextMeshProUGUI>().text;

    protected static GameObject Balle => GameObject.FindGameObjectWithTag("ball");

    protected static Rigidbody2D Rb => Balle.GetComponent<Rigidbody2D>();

    protected static GameObject Player => GameObject.FindGameObjectWithTag("player");

    protected static GameObject[] Blocs => GameObject.FindGameObjectsWithTag("blocParent");

    /// <summary>The game scene at a level, as Win would load it.</summary>
    protected static void Niveau(int niveau, bool ballBehaviour = false)
    {
        Host.Start(ballBehaviour, false);
        Run("click buttonPlay");
        niveauVariable.Instance.niveau = niveau;
        SceneManager.LoadScene(1);
        Run("wait 0.02");
    }

    /// <summary>The ball touches one side of a block, by the block's number in show.</summary>
    protected static string Toucher(GameObject bloc, string cote = "collBas") =>
        Run($"hit {Engine.objects.Where(o => o.transform.parent == null).ToList().IndexOf(bloc)}/{cote}");

    protected static void Lancer(float x, float y)
    {
        Run("key Space");
        Balle.transform.position = new Vector3(x, y, 0);
    }
}
