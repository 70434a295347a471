/*
 * Tracks whether the Player-tagged collider is inside this zone: while it stays, isIn is set and
 * the linked Pnj's textUI is shown; when it leaves, both are cleared.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{
    public Pnj pnj;
    public bool isIn;

    public void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            pnj.textUI.SetActive(true);
            isIn = true;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") )
        {
            isIn = false;
            pnj.textUI.SetActive(false);

        }
    }
}
