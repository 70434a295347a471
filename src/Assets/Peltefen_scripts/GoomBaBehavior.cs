/*
 * Each frame casts a one-unit ray to the right against groundLayerMask and draws it in the scene
 * view, green on a hit and red otherwise; it does not move the object.
 */
using UnityEngine;

public class GoomBaBehavior : MonoBehaviour
{
    [SerializeField] LayerMask groundLayerMask;
    void Update()
    {
        CheckGrounded();
    }

    void CheckGrounded()
    {
        RaycastHit2D hit2D = Physics2D.Raycast(transform.position, Vector2.right, 1, groundLayerMask);

        if(hit2D.collider != null)
        {
            Debug.DrawRay(transform.position, Vector2.right,Color.green);
        }

        else
        {
            Debug.DrawRay(transform.position, Vector2.right, Color.red);

        }
    }

}
