using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Physics-driven ball: movement comes from the Rigidbody2D, and pauseMode freezes the whole game
/// through Time.timeScale instead of storing a direction.
/// </summary>
public class BallBehaviour3 : MonoBehaviour
{
    public Rigidbody2D rb;
    public SpriteRenderer sr;
    public TrailRenderer tr;

    private float speed;
    public float forceInitiale;
    Vector2 veloEnreg;

    public AudioSource bruitRebondPlayer;
    public AudioSource bruitRebond;
    public AudioSource bruitGameOver;

    private float xAlea;
    private float yAlea;
    private int direcXAlea;

    private bool respawnAttente;
    private bool pauseExp;

    private bool rebondJoueur;
    private bool ballLaunch;

    public bool enFeu;
    // Counts the launches and paddle bounces, which set a fresh velocity.
    int nombreRelance;

    public GameObject barreSpaceTitle;
    bool punch;
    public Camera cam;

    // Start is called before the first frame update
    void Start()
    {
        speed = 1.5f;
        punch = false;
        barreSpaceTitle.SetActive(false);
        enFeu = false;
        tr.enabled = false;

        RespawnBall();
    }

    // Update is called once per frame
    void Update()
    {

        if (this.transform.position.y < -4.5f)
        {
            // Sound, camera shake and a life lost on each fall below -4.5, followed by an
            // immediate respawn.
            bruitGameOver.Play();
            //camera screenShake
            cam.DOShakePosition(1.25f, new Vector3(0.5f,0.5f,0.5f), 10, 90, true, ShakeRandomnessMode.Full);
            cam.DOShakeRotation(1.25f, new Vector3(0.5f, 0.5f, 0.5f), 10, 90, true, ShakeRandomnessMode.Full);
            //respawn de ball
            gameManager.Instance.vie -= 1;
            RespawnBall();
        }
        if (gameManager.Instance.pauseMode == true)
        {
            // Setting timeScale to 0 also halts WaitForSeconds, so a fire ability running at pause
            // time resumes afterwards.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }


        // The local flag makes the respawn happen once per upgrade pause; it is cleared again in
        // LancerBall.
        if (gameManager.Instance.pauseExp == true && pauseExp == false)
        {
            //pour pas que le player auit sa vitesse lors de la pause
            RespawnBall();

            pauseExp = true;
        }

        // si on active la capaciter feu
        if(XPVariables.Instance.nombreFeuCapacite > 0 && Input.GetKeyDown(KeyCode.E))
        {
            XPVariables.Instance.nombreFeuCapacite -= 1;

            StartCoroutine(CapaciteFeu());
        }


        // lorsqu'on attend le lancement dla balle
        if (respawnAttente == true)
        {
            // Zeroed every frame while waiting so physics cannot move the ball before Space is
            // pressed.
            rb.velocity = Vector2.zero;


            barreSpaceTitle.SetActive(true);
            if (punch == false)
            {
                barreSpaceTitle.transform.DOPunchScale(new Vector2(0.5f, 0.5f), 0.75f, 10, 1);
                punch = true;
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                LancerBall();
                respawnAttente = false;
                barreSpaceTitle.SetActive(false);
                punch = false;
            }

        }

        //si la balle est bloqué dans un mur
        if (ballLaunch == true && rebondJoueur == false && rb.velocity.y == 0)
        {
            RespawnBall();

        }
      

    }

  

    public void RespawnBall()
    {
        ballLaunch = false;

        xAlea = Random.Range(-3.5f, 3.6f);
        yAlea = Random.Range(-1f, 1.6f);

        this.transform.position = new Vector2(xAlea, yAlea);

        //on met la ball dans le mode attente;
        respawnAttente = true;

        //mettre une direection aléatoire en x (-1 OU 1)

        direcXAlea = Random.Range(-1, 2);
        if (direcXAlea == 0)
        {
            while (direcXAlea == 0)
            {
                direcXAlea = Random.Range(-1, 2);
            }
        }


    }

    public void LancerBall()
    {

        ballLaunch = true;
        nombreRelance++;
        // Sets a base velocity of (±1, -2), then adds an impulse of that same vector times speed;
        // with speed 1.5 the result is (±2.5, -5).
        rb.velocity = new Vector2(direcXAlea, -2);
        rb.AddForce(rb.velocity * speed, ForceMode2D.Impulse);
        pauseExp = false;

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("player"))
        {

            bruitRebondPlayer.Play();

            // rebond du player 
            rebondJoueur = true;

            //on recupere les positions de collision du player et de la ball 

            Vector2 collisionPlayer = collision.contacts[0].point;
            Vector2 collisionPlayerCentre = new Vector2(collision.gameObject.transform.position.x, collision.gameObject.transform.position.y);

            // Clears the incoming velocity so the bounce depends only on where the ball hit the
            // paddle.
            rb.velocity = Vector2.zero;
            nombreRelance++;

            // Horizontal push grows with the distance from the paddle centre; the sign comes from
            // which side was hit, not from distance.
            float distance = collisionPlayerCentre.x - collisionPlayer.x;

            if (collisionPlayer.x < collisionPlayerCentre.x)
            {
                rb.AddForce(new Vector2(-Mathf.Abs(distance * forceInitiale), forceInitiale));
            }
            else
            {
                rb.AddForce(new Vector2(Mathf.Abs(distance * forceInitiale), forceInitiale));
            }

        }
        else
        {
            bruitRebond.Play();
            rebondJoueur = false;
        }

    }


    IEnumerator CapaciteFeu()
    {
        enFeu = true;

        sr.color = Color.red;
        // Doubles the velocity for 1.5 seconds, then halves it, unless a launch or paddle bounce
        // has set a fresh velocity in between.
        this.rb.velocity = this.rb.velocity * 2;
        int relanceAvant = nombreRelance;

        tr.enabled = true;

        yield return new WaitForSeconds(1.5f);

        enFeu = false;

        sr.color = Color.white;
        if (nombreRelance == relanceAvant)
        {
            this.rb.velocity = this.rb.velocity / 2;
        }

        tr.enabled = false;

    }



}
