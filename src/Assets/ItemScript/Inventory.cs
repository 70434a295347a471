/*
 * Keeps a list of picked-up Item components and shows their icons in a row of RawImage slots.
 * Touching an item adds it and hides it, E drops the selected one, and R, F and the scroll wheel
 * move the selection index. The scroll wheel also slides a cursor in 100-unit steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    public RectTransform curseur;
    public float curseurX;

    [SerializeField] GameObject[] imageItemUI;
    private Sprite caseVide;

    [SerializeField] private int ItemChoisi;

    [SerializeField] private List<Item> itemList;
    [SerializeField] public List<Stack> stack;

    public void SetListItem(List<Item> listItem2)
    {
        this.itemList = listItem2;
    }
    public void AddItem(Item item)
    {
        item.GrabItem();
        itemList.Add(item);
        // Puts the icon in the first slot with no texture; if every slot is full, the item is
        // still listed but gets no icon.
        for(int a = 0; a < imageItemUI.Length; a++)
        {
            if ((imageItemUI[a].GetComponent<RawImage>().texture == null))
            {
                imageItemUI[a].GetComponent<RawImage>().texture = item.GetIcone().texture;
                break;
            }
        }
    }

    public void RemoveItem(Item item)
    {
        item.DropItem();
        itemList.Remove(item);

        // Clears the first slot showing the same texture, so when two items share an icon,
        // whichever slot comes first is freed.
        for (int a = 0; a < imageItemUI.Length; a++)
        {
            if (imageItemUI[a].GetComponent<RawImage>().texture == item.GetIcone().texture)
            {
                imageItemUI[a].GetComponent<RawImage>().texture = null;
                break;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Item item = collision.gameObject.GetComponent<Item>();
        if (item != null)
        {
            AddItem(item);
        }
    }
    void Start()
    {


        curseur = GameObject.Find("Curseur").GetComponent<RectTransform>();
        curseur.anchoredPosition = new Vector3(-150, curseur.anchoredPosition.y);
    }

    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (itemList.Count != 0)
            {
                RemoveItem(itemList[ItemChoisi]);
            }

        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            ItemChoisi++;
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            ItemChoisi--;
        }
        // Clamping to Count and then stepping back keeps the index in 0..Count-1. With an empty
        // list it ends at -1, which is why the E branch checks Count first; with 3 items an index
        // of 4 becomes 3 and then 2.
        ItemChoisi = Mathf.Clamp(ItemChoisi, 0, itemList.Count);
        if(ItemChoisi == itemList.Count) 
        {
            ItemChoisi--;
        }

        // Limits the cursor to -150..150, which gives four positions 100 apart, starting from the
        // -150 set in Start.
        curseurX = Mathf.Clamp(curseur.anchoredPosition.x, -150, 150);

        curseur.anchoredPosition = new Vector3(curseurX , curseur.anchoredPosition.y);
    }


    private void OnGUI()
    {
        Event e = Event.current;

        if (e.isScrollWheel)
        {       
        
           // One scroll direction moves the selection and the cursor to the right, the other to
           // the left; Update clamps both on the next frame.
           if(e.delta.y > 0)
           {
                ItemChoisi++;
                curseur.anchoredPosition += new Vector2(100, 0);
           }
           if(e.delta.y < 0)
            {
                ItemChoisi--;
                curseur.anchoredPosition -= new Vector2(100, 0);
            }
           

        }

    }


}
