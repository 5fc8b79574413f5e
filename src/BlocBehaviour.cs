/*
 * Tracks one block's resistance: each ball trigger subtracts the current ball damage, and at zero
 * or below the block adds its points to score and XP, lowers the level's block counter, disables
 * its colliders and shrinks away.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class BlocBehaviour : MonoBehaviour
{
    public BlocConfiguration blocConfig;
    public SpriteRenderer SpriRender;
    public int id;

    public GameObject parents;

    public GameObject ball;
    public TextMeshProUGUI numeroResistancetext;
    public int numeroResistance;
    bool casse;

    bool enFeuBloc;


    public GameObject[] arrayGO;
  

    // Start is called before the first frame update
    void Start()
    {
        casse = false;
        // id is used as an index into blocTypes, so it must equal the entry's list position;
        // GenerationBloc sets it right after Instantiate, before this Start runs.
        numeroResistance = blocConfig.blocTypes[id].resistance;
       SpriRender.color = blocConfig.blocTypes[id].color;
       
    }

    public void Update()
    {
        // Damage can overshoot, so the test is <=: resistance 3 with damage 2 goes to 1, then −1.
        if (numeroResistance <= 0)
        {
            // casse keeps DestroyBloc to one call while the shrinking block stays in the scene.
            if(casse == false)
            DestroyBloc();
        }
        else
        {
            numeroResistancetext.text = numeroResistance.ToString();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("ball"))
        {
            numeroResistance = numeroResistance - XPVariables.Instance.degatBall;
        }
    }

    void DestroyBloc()
    {
        int nombrePoints = blocConfig.blocTypes[id].points;
        XPVariables.Instance.score = XPVariables.Instance.score + nombrePoints;
        XPVariables.Instance.XPActu = XPVariables.Instance.XPActu + nombrePoints;

        GenerationBloc.Instance.compteurBloc--;

        foreach(GameObject a in arrayGO)
        {
            a.GetComponent<BoxCollider2D>().enabled = false;
        }

        parents.transform.DOScale(Vector2.zero, 0.75f);

        casse = true;

        

        
    }
}
