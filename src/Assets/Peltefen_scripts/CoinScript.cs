/*
 * A collectible that adds 50 to the GameManager score and destroys itself when the Player-tagged
 * collider touches it.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GameManager.Instance.AddScore(50);
            Destroy(gameObject);
        }
    }
}
