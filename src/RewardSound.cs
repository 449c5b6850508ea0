/*
 * Its two public methods forward to the shared SoundController instance's reward and crowd-clap
 * sounds.
 */
using UnityEngine;

public class RewardSound : MonoBehaviour {

	public RewardSound(){

	}

	public void PlayRewardSound(){
		SoundController.GetInstance().PlayReward();
	}

	public void PlayCrowdClap(){
		SoundController.GetInstance().PlayCrowdClap();
	}
}
