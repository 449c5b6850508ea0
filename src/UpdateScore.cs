/*
 * Writes the game controller's score, truncated to an int, into the attached Text every frame,
 * shrinking the font as the digits grow.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateScore : MonoBehaviour
{
    private Text scoreText;
    public Image scoreBg;
    private int score;
    private GameController gameController;

    private void Awake()
    {
        gameController = FindObjectOfType<GameController>();
    }

    private void Start()
    {
        scoreText = GetComponent<Text>();
    }

    private void Update()
    {
        score = (int)gameController.score;
        // Scores from 100 to 999 use 64 and scores from 1000 use 48; below 100 the font size is
        // left untouched.
        if (score >= 1000)
        {
            scoreText.fontSize = 48;
        }
        else if (score >= 100)
        {
            scoreText.fontSize = 64;
        }
        scoreText.text = score.ToString();
    }
}
