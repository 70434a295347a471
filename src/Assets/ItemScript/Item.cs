/*
 * Marks a pickable object with an icon. Grabbing it deactivates it; dropping it places it 1.35
 * units to the right of the object named "Player" and reactivates it.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    private int id;
    [SerializeField] string nom = "NIY";
    [SerializeField] string description ="NIY";
    [SerializeField] ItemType type = ItemType.OTHER;
    [SerializeField] private GameObject prefabs;
    [SerializeField] private Sprite icone;
    public GameObject player;
    public Sprite GetIcone() 
    {
        return this.icone;
    }

    public void GrabItem() 
    {
        gameObject.SetActive(false);
    }
    public void DropItem()
    {
        gameObject.transform.position = player.transform.position + new Vector3(1.35f, 0, 0);
        gameObject.SetActive(true);

    }

    private void Start()
    {
        // The player is looked up by name only once here, so DropItem depends on an object named
        // "Player" existing at Start.
        player = GameObject.Find("Player");
    }
    void Update()
    {
        
    }
}
