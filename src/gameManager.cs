/*
 * Scene controller holding the lives and the two pause flags. Each frame it redraws the score, XP,
 * lives and level texts, keeps the stored high score in PlayerPrefs up to date, and switches
 * scenes for game over, a level win and the final win. Other scripts reach it through the static
 * Instance set in Awake, so their Start methods can rely on it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class gameManager : MonoBehaviour
{
    public static gameManager Instance;

    public GameObject panelOverlay;

    public int vie;

    public int highScore;

    public bool pauseMode;

    public bool pauseExp;

    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI highScoreText;
    public TextMeshProUGUI XPActuText;
    public TextMeshProUGUI XPMaxText;
    public TextMeshProUGUI vieText;
    public TextMeshProUGUI niveauText;

    private void Awake()
    {
        Instance = this;
        pauseMode = false;
        pauseExp = false;
        panelOverlay.SetActive(true);
        vie = 3;

        // GetInt returns 0 when no high score has been saved yet.
        highScore = PlayerPrefs.GetInt("highScorePrefs");
        
    }

    public void Win()
    {
        // niveau lives on a DontDestroyOnLoad object, so the reloaded scene's GenerationBloc reads
        // the raised value.
        niveauVariable.Instance.niveau++;
        //on recreer une map
        SceneManager.LoadScene(1);
    }

    public void WinFinal()
    {
        //on charge la scene win final
        SceneManager.LoadScene(3);
    }

    public void GameOver()
    {
        //passage dans l'autre scene
        SceneManager.LoadScene(2);
    }

    public void Update()
    {
        //update des ui 
        scoreText.text = "Score : " + XPVariables.Instance.score.ToString();
        highScoreText.text = "High Score : " + PlayerPrefs.GetInt("highScorePrefs").ToString();
        XPActuText.text = XPVariables.Instance.XPActu.ToString();
        XPMaxText.text = XPVariables.Instance.XPMax.ToString();
        vieText.text = "Vie : " + vie.ToString();
        niveauText.text = "Niveau : " + niveauVariable.Instance.niveau.ToString();


        // The stored high score is rewritten on every frame where the score beats it, not only
        // when the game ends.
        if(XPVariables.Instance.score > highScore)
        {
            PlayerPrefs.SetInt("highScorePrefs", XPVariables.Instance.score);
            highScore = PlayerPrefs.GetInt("highScorePrefs");
        }

        
        // Only an exact 0 triggers game over; each lost ball takes one life from the starting 3.
        if (vie == 0)
        {
            GameOver();
        }


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(pauseMode == true)
            {
                pauseMode = false;
            }
            else
            {
                pauseMode = true;
            }
        }



    }

    public void MettrePauseExp()
    {
        pauseExp = true;
        XPVariables.Instance.tourEnCours = true;
    }

    public void ArreterPauseExp()
    {
        pauseExp = false;
        expBehaviour.Instance.eventExpLance = false;
    }






}
