/*
 * Moves a Rigidbody2D paddle sideways each frame to follow the mouse, keeping it inside x limits
 * of ±3.58 narrowed by half the player width read from XPVariables.
 */
using UnityEngine.InputSystem;
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour
{
    Rigidbody2D rb;
    float newXPosition;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        float newXPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;

        // The edge limits shrink as the player widens: with the starting width 1.25, the left
        // limit is -3.58 + 0.625 = -2.955.
        if (newXPosition <= -3.58 + (XPVariables.Instance.taillePlayer / 2))
        {
            rb.MovePosition(new Vector2(-3.58f + (XPVariables.Instance.taillePlayer / 2), rb.position.y));
            // Clamping keeps the final MovePosition below from sending the body past the limit.
            newXPosition = Mathf.Clamp(newXPosition, -3.58f + (XPVariables.Instance.taillePlayer / 2), 3.58f - (XPVariables.Instance.taillePlayer/ 2));
        }
        else if (newXPosition >= 3.58- (XPVariables.Instance.taillePlayer / 2))
        {
            rb.MovePosition(new Vector2(3.1295f*XPVariables.Instance.taillePlayer, rb.position.y));
            newXPosition = Mathf.Clamp(newXPosition, -3.58f + (XPVariables.Instance.taillePlayer / 2), 3.58f - (XPVariables.Instance.taillePlayer/ 2));
        }

        rb.MovePosition(new Vector2(newXPosition, rb.position.y));

        if (gameManager.Instance.pauseMode == true)
        {
            rb.MovePosition(new Vector2(rb.position.x, rb.position.y));
        }

        if (gameManager.Instance.pauseExp == true)
        {
            rb.MovePosition(new Vector2(rb.position.x, rb.position.y));
        }
    }
}
