using UnityEngine;

namespace Workshop
{
    public class CameraFollow : MonoBehaviour
    {
        public Transform player;

        public Vector3 offSet = Vector3.zero;

        public float followTime = 1.0f;

        public Vector3 velocity;

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void LateUpdate()
        {
            // Keeping the camera's own z leaves its depth unchanged.
            Vector3 target = new Vector3(player.position.x, player.position.y, transform.position.z);

            // Runs in LateUpdate, after the player has moved. velocity carries SmoothDamp's state
            // between frames, and followTime roughly sets how long catching up takes.
            transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, followTime);
        }
    }
}
