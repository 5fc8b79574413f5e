using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves the ball by hand with Translate and a unit-step direction; blocks and walls set each axis
/// to +1 or -1 through trigger tags.
/// </summary>
public class BallBehaviour : MonoBehaviour
{
    private Vector2 direc;

    private float xAlea;
    private float yAlea;
    private int direcXAlea;

    private float speed = 5f;

    /// <summary>
    /// Two saved copies of the direction, one per pause source (pauseMode and pauseExp), so either
    /// pause can restore the motion it froze.
    /// </summary>
    private Vector2 direcEnreg;
    private Vector2 direcEnreg2;
    /// <summary>
    /// Guard flags so each pause saves the direction only on its first frame; saving again would
    /// store the zero vector.
    /// </summary>
    private bool eteAppelle;
    private bool eteAppelle2;

    private bool respawnAttente;

    public GameObject barreSpaceTitle;
    bool punch;

    // Start is called before the first frame update
    void Start()
    {
        punch = false;
        barreSpaceTitle.SetActive(false);
        RespawnBall();
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is in units per second because of Time.deltaTime; with direction (1,-1) and speed
        // 5 the ball moves 5 units on each axis per second.
        transform.Translate(new Vector2(direc.x * speed * Time.deltaTime, direc.y * speed * Time.deltaTime));

        //si la balle descent a un certain endroit = perte d'une vie + respawn de la balle
        if (this.transform.position.y < -4.5f)
        {
            // Runs every frame the ball is below -4.5, but RespawnBall moves it back up at once,
            // so one fall costs one life.
            gameManager.Instance.vie -= 1;
            RespawnBall();
        }

        if (gameManager.Instance.pauseMode == true)
        {
            //qu'une seule fois pour mettre en pause
            if (eteAppelle == false)
            {
                direcEnreg = direc;
                direc = Vector2.zero;
                eteAppelle = true;
            }

        }
        else if (gameManager.Instance.pauseExp == false)
        {
            eteAppelle = false;
            this.direc = direcEnreg;
        }

        if (gameManager.Instance.pauseExp == true)
        {
            //qu'une seule fois pour mettre en pause
            if (eteAppelle2 == false)
            {
                // Under pauseMode, direc is already zero; the direction to keep is in direcEnreg.
                direcEnreg2 = eteAppelle ? direcEnreg : direc;
                direc = Vector2.zero;
                eteAppelle2 = true;
            }

        }
        else if (gameManager.Instance.pauseMode == false)
        {
            eteAppelle2 = false;
            this.direc = direcEnreg2;
        }


        if(respawnAttente == true)
        {
            // Holds the ball still every frame while waiting, overriding any direction restored by
            // the pause logic above.
            direc = Vector2.zero;
            barreSpaceTitle.SetActive(true);
            if(punch == false)
            {
                barreSpaceTitle.transform.DOPunchScale(new Vector2(0.5f, 0.5f), 0.75f, 10, 1);
                punch = true;
            }
            
            if(Input.GetKeyDown(KeyCode.Space))
            {
                LancerBall();
                respawnAttente = false;
                barreSpaceTitle.SetActive(false);
                punch = false;
            }

        }



    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //si c'est le player qui touche la balle
        if (collision.tag == "player")
        {
            // Every bounce also updates both saved directions; otherwise ending a pause would
            // restore the direction from before the bounce.
            direc.y = 1;
            direcEnreg.y = 1;
            direcEnreg2.y = 1;
        }
        //si c'est un bloc qui touche la balle dans la face inferieure
        else if (collision.tag == "collBas")
        {
            direc.y = -1;
            direcEnreg.y = -1;
            direcEnreg2.y = -1;
        }
        //si c'est un bloc qui touch la balle dans la face superieure;
        else if (collision.tag == "collHaut")
        {
            direc.y = 1;
            direcEnreg.y = 1;
            direcEnreg2.y = 1;
        }
        //si c'est un bloc qui touch la balle dans la face Droite;
        else if (collision.tag == "collDroite")
        {
            direc.x = 1;
            direcEnreg.x = 1;
            direcEnreg2.x = 1;
        }
        //si c'est un bloc qui touch la balle dans la face Gauche;
        else if (collision.tag == "collGauche")
        {
            direc.x = -1;
            direcEnreg.x = -1;
            direcEnreg2.x = -1;
        }
        ///////////////////////////////////////////////////////////////
        //cest les bordures qui touchent la balle//
        if (collision.tag == "bordGauche")
        {
            direc.x = 1;
            direcEnreg.x = 1;
            direcEnreg2.x = 1;

        }
        else if (collision.tag == "bordDroite")
        {
            direc.x = -1;
            direcEnreg.x = -1;
            direcEnreg2.x = -1;
        }
        else if (collision.tag == "bordHaut")
        {
            direc.y = -1;
            direcEnreg.y = -1;
            direcEnreg2.y = -1;
        }
       
    }

    public void RespawnBall()
    {
        // The upper bound is exclusive for floats only in name; Random.Range with floats can
        // return 3.6 and 1.6.
        xAlea = Random.Range(-3.5f, 3.6f);
        yAlea = Random.Range(-1f, 1.6f);

        this.transform.position = new Vector2(xAlea, yAlea);

        //on met la ball dans le mode attente;
        respawnAttente = true;





    }

    public void LancerBall()
    {

        //mettre une direection aléatoire en x (-1 OU 1)

        direcXAlea = Random.Range(-1, 2);
        if (direcXAlea == 0)
        {
            while (direcXAlea == 0)
            {
                direcXAlea = Random.Range(-1, 2);
            }
        }

        direc = new Vector2(direcXAlea, -1);
        direcEnreg = direc;
        direcEnreg2 = direc;

        //on recommence a zero le compteur lié a la direction pour la pause;
        eteAppelle = false;
        eteAppelle2 = false;
    }

}
