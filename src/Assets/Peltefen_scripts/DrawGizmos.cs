/*
 * Editor gizmo that outlines roomNumer wire boxes of size roomX by roomY in a row, the first
 * centered on this object and each next one shifted right by roomX.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour
{
    public float roomX;
    public float roomY;


    public int roomNumer;
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        for (int i = 0; i < roomNumer; i++)
        {
            Gizmos.DrawWireCube(transform.position + new Vector3(i * roomX, 0, 0), new Vector3(roomX, roomY, 0));
        }
    }
}
