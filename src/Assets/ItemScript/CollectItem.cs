using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectItem : MonoBehaviour
{
    public Pnj pnj;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (pnj.inQuest)
        {
            if (collision.gameObject.name == pnj.allItems[pnj.randomItems].name && pnj.inQuest)
            {
                Debug.Log("Bravo c'est le bon cercle");
                StartCoroutine(pnj.Dialogue(pnj.timePerText, pnj.speedText, pnj.readingTime, 5, 9));
                // RngItems also stores the new index in pnj.randomItems, so the next check
                // compares against the newly requested item.
                pnj.dialogues[3] = "donne moi ce cercle " + pnj.allItems[pnj.RngItems()].name;
                StartCoroutine(WaitABit());
            }
            else if (collision.gameObject.name != pnj.allItems[pnj.randomItems].name && pnj.inQuest)
            {

                StartCoroutine(pnj.Dialogue(pnj.timePerText, pnj.speedText, pnj.readingTime, 9, 10));
                Debug.Log("Pas bon frère");
            }
        }
    }
    private IEnumerator WaitABit()
    {
        yield return new WaitForSeconds(3);
        pnj.inQuest = false;
    }
}
