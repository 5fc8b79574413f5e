/*
 * On Start, fills the victory screen's score and high score labels once from the XPVariables and
 * gameManager singletons.
 */
using TMPro;
using UnityEngine;

public class victoryBehaviour : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI highScoreText;
    public TextMeshProUGUI niveauText;

    // Start is called before the first frame update
    void Start()
    {
        scoreText.text = ("Score : " + XPVariables.Instance.score.ToString());
        highScoreText.text = ("HighScore : " + gameManager.Instance.highScore.ToString());
    }
}
