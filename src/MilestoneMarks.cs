/*
 * On Start, it deactivates each of the five milestone objects whose stored "MilestoneN" flag is
 * true. This is the key Milestone writes when reached, so reached milestones do not come back.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MilestoneMarks : MonoBehaviour {

	public GameObject milestone1;
	public GameObject milestone2;
	public GameObject milestone3;
	public GameObject milestone4;
	public GameObject milestone5;

	// Use this for initialization
	void Start () {
		DisableUnlockedMilestones();
	}

	private void DisableUnlockedMilestones(){
		if(ObscuredPrefs.GetBool("Milestone1")){
			milestone1.SetActive(false);
		}
		if(ObscuredPrefs.GetBool("Milestone2")){
			milestone2.SetActive(false);
		}
		if(ObscuredPrefs.GetBool("Milestone3")){
			milestone3.SetActive(false);
		}
		if(ObscuredPrefs.GetBool("Milestone4")){
			milestone4.SetActive(false);
		}
		if(ObscuredPrefs.GetBool("Milestone5")){
			milestone5.SetActive(false);
		}
	}
}
