/*
 * Drives a rocket's Animator. At start, the winter and desert themes switch it to idle, and
 * FailAnim fires the Sink trigger.
 */
using UnityEngine;

public class RocketFail : MonoBehaviour {
	private Animator anim;
	private bool isWaver = true;
	private bool isSinker = true;

	/// <summary>
	/// Cached here so it is set before Start and FailAnim use it.
	/// </summary>
	private void Awake(){
		anim = GetComponent<Animator>();
	}

	// Use this for initialization
	void Start () {
		string theme = ThemeController.GetInstance ().CurrentTheme ();

		if (theme == "winter" || theme == "desert") {
			isWaver = false;
			isSinker = false;
		}

		if(!isWaver){
			anim.SetTrigger ("Idle");
		}
	}
	
	public void FailAnim(){
		if(isSinker){
			anim.SetTrigger ("Sink");
		}else{
			anim.SetTrigger ("Sink");
		}
	}
}
