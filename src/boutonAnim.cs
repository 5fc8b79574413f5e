/*
 * Plays one punch-scale animation on the play button when the object starts.
 */
using DG.Tweening;
using UnityEngine;

public class boutonAnim : MonoBehaviour
{
    public GameObject boutonPlay;



    private void Start()
    {
        
        boutonPlay.transform.DOPunchScale(new Vector2(1f, 1f), 0.75f, 10, 1);
        

    }
}
