/*
 * Hides the victory text at start. When the Player-tagged collider reaches this trigger, it logs
 * the event, shows the text and calls the player's PlayerAnimationManager death animation.
 */
using UnityEngine;
using MainGame;
using TMPro;

public class Goal_Script : MonoBehaviour
{

    public TextMeshProUGUI victoryTxt;
    // Start is called before the first frame update
    void Start()
    {
        victoryTxt.gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Debug.Log("Victory");
            victoryTxt.gameObject.SetActive(true);
            collision.gameObject.GetComponent<PlayerAnimationManager>().Death_Animation();
        }
    }
}
