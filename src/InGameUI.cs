/*
 * Shows the pause button only while neither the revive canvas nor the pause canvas is active. Once
 * the game is over, it hides both the score and the pause button. A static instance, set in Awake,
 * lets other code reach it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameUI : MonoBehaviour {

	public static InGameUI instance;

	public GameObject pauseCanvas;
	public GameObject reviveCanvas;
	public GameObject score;
	public GameObject pause;

	private GameController gameController;
	
	private void Awake(){
		instance = this;
	}
	
	private void Start () {
		gameController = GameController.GetInstance();
	}
	
	private void Update () {
		if(reviveCanvas.activeSelf)
		{
			pause.SetActive(false);
		}
		else if(pauseCanvas.activeSelf)
		{
			pause.SetActive(false);
		}
		else
		{
			pause.SetActive(true);
		}
		// This check runs after the canvas checks, so on game over it overrides them every frame.
		if(gameController.isGameOver)
		{
			score.SetActive(false);
			pause.SetActive(false);
		}
	}

	public static InGameUI GetInstance(){
		return instance;
	}
}
