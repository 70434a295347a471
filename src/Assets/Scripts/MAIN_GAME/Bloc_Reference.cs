/*
 * Each frame, stores the offset from ref_1 to ref_2 divided by 0.16, so an x offset of 0.48 reads
 * as 3.
 */
using UnityEngine;

namespace MainGame
{
    public class Bloc_Reference : MonoBehaviour
    {
        public Transform ref_1;
        public Transform ref_2;
        public Vector3 distance;

        float bloc = 0.16f;

        private void Update()
        {
            BlocDistance();
        }

        void BlocDistance()
        {
            Vector3 _distance = ref_2.position - ref_1.position;
            distance = _distance / bloc;
        }
    }
}
