/*
 * Animates a level-up panel of three cards: the panel punches in scale on Start, and each card
 * method fades that card's cover image once, then wobbles the card on every call.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class menuExp : MonoBehaviour
{
    public GameObject carte1;
    public bool revele1;
    public Image fond1;

    public GameObject carte2;
    public bool revele2;
    public Image fond2;

    public GameObject carte3;
    public bool revele3;
    public Image fond3;

    void Start()
    {
        transform.DOPunchScale(new Vector2(0.25f, 0.25f), 0.75f, 10, 1);
        revele1 = false;
        revele2 = false;
        revele3 = false;
    }

    public void AnimCarte1()
    {
        // The revealed flag lets the fade run only on the first call, so later calls just repeat
        // the rotation punch.
        if (revele1 == false)
        {
            fond1.DOFade(0, 0.5f);
            revele1 = true;
        }
        carte1.transform.DOPunchRotation(new Vector3(0, 0, 5), 1, 10, 1);

    }

    public void AnimCarte2()
    {
        if (revele2 == false)
        {
            fond2.DOFade(0, 0.5f);
            revele2 = true;
        }
        carte2.transform.DOPunchRotation(new Vector3(0, 0, 5), 1, 10, 1);
    }

    public void AnimCarte3()
    {
        if (revele3 == false)
        {
            fond3.DOFade(0, 0.5f);
            revele3 = true;
        }
        carte3.transform.DOPunchRotation(new Vector3(0, 0, 5), 1, 10, 1);
    }

}
