/*
 * Its Start and Update hooks have empty bodies, so attaching it has no effect during play.
 */
using UnityEngine;

public class ItemData : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
