/*
 * Each frame, shows the pause panel while gameManager's pauseMode is true and hides it otherwise.
 */
using UnityEngine;

public class pauseBehaviour : MonoBehaviour
{
    public GameObject panel;

    // Update is called once per frame
    void Update()
    {
       if (gameManager.Instance.pauseMode == true)
        {
            panel.SetActive(true);
        }
       else
        {
            panel.SetActive(false);
        }
    }
}
