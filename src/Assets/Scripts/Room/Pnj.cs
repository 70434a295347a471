using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Cinemachine;
using UnityEngine.InputSystem;
using System.Linq;

public class Pnj : MonoBehaviour
{
    [Header("DIALOGUE !")]
    public string[] dialogues;
    public TextMeshPro dialogueText;
    public bool isSpeaking;
    public float timePerText;
    public float speedText;
    public float readingTime;
    public int startDialogue;
    public int endDialogue;
    public bool inQuest;

    public List<char> showingText;

    [Header("Autres")]
    public GameObject[] listObjects;
    public GameObject textUI;

    public Trigger trigger;

    [Header("Items !")]
    public GameObject[] allItems;
    public int randomItems = 0;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any array set in the inspector with ten fixed lines, so the indices used here
        // and in CollectItem refer to these entries.
        dialogues = new string[10];

        if(endDialogue == 0)
        {
            endDialogue = dialogues.Length;
        }

        dialogues[0] = "hello";
        dialogues[1] = "comment va";
        dialogues[2] = "prend cette quête";
        // allItems needs at least one entry, otherwise this index is out of range.
        dialogues[3] = "donne moi ce cercle " + allItems[RngItems()].name;
        dialogues[4] = "2.50€ la recompense";
        dialogues[5] = "oh nice !";
        dialogues[6] = "bien joué";
        dialogues[7] = "ta donner le bon cercle comme un bon ra####";
        dialogues[8] = "j'investie";
        dialogues[9] = "pas bon frère !";

        listObjects = new GameObject[10];
       
        showingText = new List<char>();

        textUI.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if(trigger.isIn && !inQuest)
            {
                StartCoroutine(Dialogue(timePerText, speedText, readingTime, 0, 5));
                // The 13-second wait runs alongside the dialogue, so inQuest turns on by timer
                // rather than when the lines finish.
                StartCoroutine(WaitQuest());
            }
        }
    }

    private IEnumerator WaitQuest()
    {
        yield return new WaitForSeconds(13);
        inQuest= true;
    }
    public IEnumerator Dialogue(float tempsEntreDialogue = 0,float vistesseEcriture = 0, float tempsLecture = 0, int startDialogue = 0, int endDialogue = 0)
    {

        // A call made while another dialogue is running returns at once without playing anything.
        if (isSpeaking)
        {
            Debug.Log("peut pas frere");
            yield break;
        }
        dialogueText.text = null;
        isSpeaking = true;

        for (int i = startDialogue; i < endDialogue; i++)
        {
            showingText = dialogues[i].ToList();

            for (int j = 0; j < showingText.Count; j++)
            {
                showingText = dialogues[i].ToList();
                dialogueText.text += showingText[j].ToString();
                yield return new WaitForSeconds(vistesseEcriture);
            }
            yield return new WaitForSeconds(tempsLecture);
            showingText.Clear();
            dialogueText.text = null;
            yield return new WaitForSeconds(tempsEntreDialogue);
        }
        Debug.Log("terminer");
        // Leaves an ellipsis on screen once the last line is done.
        dialogueText.text = "...";
        isSpeaking = false;

    }

    public int RngItems()
    {
        // For ints the upper bound is exclusive, so the index runs from 0 to allItems.Length - 1.
        randomItems = Random.Range(0, allItems.Length);

        return randomItems;
    }
}
