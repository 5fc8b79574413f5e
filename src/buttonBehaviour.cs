/*
 * Menu button handlers: play resets the level to 1 and loads scene 1, pause flips gameManager's
 * shared flag, main menu loads scene 0, and quit closes the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class buttonBehaviour : MonoBehaviour
{
   public void buttonPlay()
    {
        niveauVariable.Instance.niveau = 1;
        SceneManager.LoadScene(1);
    }

    public void buttonQuit()
    {
        Application.Quit();
    }

    public void buttonPause()
    {
        if(gameManager.Instance.pauseMode == true)
        {
            gameManager.Instance.pauseMode = false;
        }
        else
        {
            gameManager.Instance.pauseMode = true;
        }
        
    }

    public void buttonMenuPrincipal()
    {
        SceneManager.LoadScene(0);
    }

}
