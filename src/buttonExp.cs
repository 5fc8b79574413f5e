/*
 * Upgrade-card handlers: each applies one change to XPVariables (paddle size ×1.2, ball damage +1,
 * one more fire charge), then raises expBehaviour's completion event.
 */
using UnityEngine;

public class buttonExp : MonoBehaviour
{
   public void Carte1()
    {
        XPVariables.Instance.taillePlayer = 1.2f * XPVariables.Instance.taillePlayer;
        expBehaviour.Instance.expEventTermine.Invoke();

    }

    public void Carte2()
    {
        XPVariables.Instance.degatBall += 1;
        expBehaviour.Instance.expEventTermine.Invoke();

    }

    public void Carte3()
    {
        XPVariables.Instance.nombreFeuCapacite += 1;
        expBehaviour.Instance.expEventTermine.Invoke();
    }
}
