/*
 * Keeps the current level number, reset to 1 in Awake, alive across scene loads.
 */
using UnityEngine;

public class niveauVariable : MonoBehaviour
{
    public static niveauVariable Instance;

    public int niveau;

    public void Awake()
    {
        Instance = this;
        niveau = 1;
        DontDestroyOnLoad(this.gameObject);
    }

}
