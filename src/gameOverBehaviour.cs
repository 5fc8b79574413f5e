/*
 * Fills the game-over texts once when the scene starts, with the final score, the high score and
 * the level reached, read from the XPVariables, gameManager and niveauVariable instances.
 */
using TMPro;
using UnityEngine;

public class gameOverBehaviour : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI highScoreText;
    public TextMeshProUGUI niveauMaxText;

    // Start is called before the first frame update
    void Start()
    {
        scoreText.text = "Score : " + XPVariables.Instance.score.ToString();
        highScoreText.text = "HighScore : " + gameManager.Instance.highScore.ToString();
        niveauMaxText.text = "Niveau \natteint : " + niveauVariable.Instance.niveau.ToString();
    }
}
