/*
 * Holds the score in a single shared instance and writes each new total to a TextMeshPro label.
 */
using UnityEngine;
using TMPro;

public class GameManager : MonoBehaviour
{
    public int score;
    public TextMeshProUGUI scoreText;

    public static GameManager Instance;

    private void Awake()
    {
        // A second GameManager destroys its own object, so the first one created stays as
        // Instance.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    public void AddScore (int scoreToAdd)
    {
        score += scoreToAdd;
        scoreText.text = score.ToString();
    }
}
