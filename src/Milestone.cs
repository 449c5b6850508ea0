/*
 * When the player enters the trigger, it stores the milestone id as reached, flags the current
 * game, plays a sound, reports to social code, and sets a per-id unlock flag. It destroys itself
 * after 2 s.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Milestone : MonoBehaviour {

	public GameObject particles;
	public GameObject dots;
	public int id;

	private void OnTriggerEnter2D(Collider2D other){
		if(other.tag != "Player"){
			return;
		}
		Debug.Log("Milestone reached "+id);
		// The collider is turned off first, so another contact during the 2 s cannot repeat the
		// unlock.
		GetComponent<BoxCollider2D>().enabled = false;
		dots.SetActive(false);
		particles.SetActive(true);
		ObscuredPrefs.SetBool("Milestone"+id.ToString(), true);
		GameController.GetInstance().milestoneUnlockedThisGame = true;
		SoundController.GetInstance().PlayMilestone();
		SocialImpl.GetInstance().UnlockMilestone(id);
		UnlockMilestoneCharacter();
		Destroy(this.gameObject, 2f);
	}

	private void UnlockMilestoneCharacter(){
		// Ids 1 to 5 each set one fixed key; any other id sets none.
		switch(id){

			case 1:
				ObscuredPrefs.SetBool("25" , true);
				break;

			case 2:
				ObscuredPrefs.SetBool("26" , true);
				break;

			case 3:
				ObscuredPrefs.SetBool("27" , true);
				break;

			case 4:
				ObscuredPrefs.SetBool("28" , true);
				break;

			case 5:
				ObscuredPrefs.SetBool("29" , true);
				break;

		}
	}

}
