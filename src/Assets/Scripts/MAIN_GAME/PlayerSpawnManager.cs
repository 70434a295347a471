/*
 * Places the player at spawnPoint on start, records each Spawn-tagged trigger it enters as the
 * respawn point DeathRoutine uses, and requests the death sequence on every frame the player is
 * below y -2.5.
 */
using UnityEngine;

namespace MainGame
{
    public class PlayerSpawnManager : MonoBehaviour
    {
        public Transform actualSpawnPoint;
        public Transform spawnPoint;
        PlayerAnimationManager animationCS;

        private void Start()
        {
            transform.position = spawnPoint.position;
            animationCS = GetComponent<PlayerAnimationManager>();
        }

        private void Update()
        {
            if(transform.position.y < -2.5f)
            {
                animationCS.Death_Animation();
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Spawn"))
            {
                actualSpawnPoint = collision.transform;
            }
        }
    }
}
