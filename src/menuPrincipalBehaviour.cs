using TMPro;
using UnityEngine;

public class menuPrincipalBehaviour : MonoBehaviour
{
    public TextMeshProUGUI highScoreText;

    // Start is called before the first frame update
    void Start()
    {
        // Reads the stored value directly, showing 0 before any high score has been saved.
        highScoreText.text = "HighScore : " + PlayerPrefs.GetInt("highScorePrefs").ToString();
    }


}
