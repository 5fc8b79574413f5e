/*
 * Drives the XP slider from XPVariables each frame and, once XPActu reaches XPMax, plays a
 * one-time level-up sequence: a punch animation, a sound, an increment of tourXP and an invocation
 * of expEvent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class expBehaviour : MonoBehaviour
{
    public AudioSource bruitXP;
    public static expBehaviour Instance;
    public Slider slider;
    public UnityEvent expEvent;
    public UnityEvent expEventTermine;
    public bool eventExpLance;
    public GameObject panelExp;

    void Start()
    {
        eventExpLance = false;
        panelExp.SetActive(false);
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

        slider.maxValue = XPVariables.Instance.XPMax;
        slider.value = XPVariables.Instance.XPActu;

        // eventExpLance stops the sequence from firing again on later frames while XP stays at or
        // above the max.
        if (slider.value >= XPVariables.Instance.XPMax && eventExpLance == false)
        {
            eventExpLance = true;
            // The next frame overwrites this zero with XPActu.
            slider.value = 0;
            slider.transform.DOPunchRotation(new Vector3(0, 0, 10), 0.75f, 10, 1);
            XPVariables.Instance.tourXP += 1;
            bruitXP.Play();
            expEvent.Invoke();
        }

    }

    public void AfficherMenuExp ()
    {
        panelExp.SetActive(true);
    }

    public void CacherMenuExp ()
    {
        panelExp.SetActive(false);
    }
}
