/*
 * Holds run-wide stats in a singleton that survives scene loads, refreshes the on-screen stat
 * labels and the player width every frame, and raises the XP threshold for each new level.
 */
using TMPro;
using UnityEngine;

public class XPVariables : MonoBehaviour
{
    public static XPVariables Instance;
    public TextMeshProUGUI statTextTaillePlayer;
    public TextMeshProUGUI statTextDegatBall;
    public TextMeshProUGUI statTextNombreCapaFeu;

    public float XPMax;
    public int tourXP;
    public bool tourEnCours;
    public int score;
    public int XPActu;

    public GameObject player;
    public float taillePlayer;
    public int degatBall;
    public int nombreFeuCapacite;
    void Start()
    {
        Instance = this;

        DontDestroyOnLoad(this.gameObject);

        tourXP = 0;
        score = 0;
        XPActu = 0;
        taillePlayer = 1.25f;
        degatBall = 1;
        nombreFeuCapacite = 0;
    }

    // Update is called once per frame
    void Update()
    {

        // The player and labels are looked up by tag and name every frame, so the labels only
        // update while a tagged player exists in the loaded scene.
        player = GameObject.FindGameObjectWithTag("player");

        if (player != null)
        {
        statTextTaillePlayer = GameObject.Find("statTaillePlayer").GetComponent<TMPro.TextMeshProUGUI>();
        statTextDegatBall = GameObject.Find("statDegatBall").GetComponent<TMPro.TextMeshProUGUI>();
        statTextNombreCapaFeu = GameObject.Find("statNombreCapaFeu").GetComponent<TMPro.TextMeshProUGUI>();
        statTextTaillePlayer.text = ("Taille du joueur : " + taillePlayer.ToString());
        statTextDegatBall.text = ("Dégâts de la balle : " + degatBall.ToString());
        statTextNombreCapaFeu.text = ("Nombre de feu restant : " + nombreFeuCapacite.ToString());
        // Only the x scale follows taillePlayer; the y scale keeps its current value.
        player.transform.localScale = new Vector2(taillePlayer, player.transform.localScale.y);
        }

        if(tourXP == 0)
        {
            XPMax = 10;
        }
        else
        {
            if(tourEnCours == true)
            {
                XPActu = 0;
                tourEnCours = false;
                // Adds 1.5 times the current max, with Convert.ToInt32 rounding ties to even: 10
                // becomes 10 + 15 = 25, then 25 + 38 = 63.
                XPMax += System.Convert.ToInt32(1.5f * XPMax);
            }
            
        }
    }
}
