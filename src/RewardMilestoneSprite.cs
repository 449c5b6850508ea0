/*
 * Shows the reward skin for the highest milestone reached. Each time the object is enabled, it
 * checks the Milestone flags in ObscuredPrefs from 5 down to 1. It then fills the title text and
 * the top, bottom and skin images with that tier's sprites, and writes the tier's number under
 * "CurrentSkin".
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class RewardMilestoneSprite : MonoBehaviour {
	public Text name;
	public Image top;
	public Image bot;
	public Image skin;

    public Sprite milestone1bot;
	public Sprite milestone1top;
	public Sprite milestone2bot;
	public Sprite milestone2top;
	public Sprite milestone3bot;
	public Sprite milestone3top;
	public Sprite milestone4bot;
	public Sprite milestone4top;
	public Sprite milestone5bot;
	public Sprite milestone5top;

	public Sprite rewardSkin1;
	public Sprite rewardSkin2;
	public Sprite rewardSkin3;
	public Sprite rewardSkin4;
	public Sprite rewardSkin5;	

	// Use this for initialization
	private void OnEnable () {
		SetSprites();
	}

	private void SetSprites(){
		Sprite topSprite = new Sprite ();
		Sprite botSprite = new Sprite ();
		Sprite skinSprite = new Sprite ();
		string skinText = string.Empty;
		
		// The highest set flag wins. For example, with Milestone2 and Milestone4 both set, tier 4
		// art is shown and CurrentSkin becomes 28.
		if(ObscuredPrefs.GetBool("Milestone5")){
			topSprite = milestone5top;
			botSprite = milestone5bot;
			skinSprite = rewardSkin5;
			skinText = "EXOSKELETONY";

			ObscuredPrefs.SetInt("CurrentSkin", 29);
		}else if(ObscuredPrefs.GetBool("Milestone4")){
			topSprite = milestone4top;
			botSprite = milestone4bot;
			skinSprite = rewardSkin4;
			skinText = "COSMIC SHADOW";

			ObscuredPrefs.SetInt("CurrentSkin", 28);
		}else if(ObscuredPrefs.GetBool("Milestone3")){
			topSprite = milestone3top;
			botSprite = milestone3bot;
			skinSprite = rewardSkin3;
			skinText = "LITTLE RED DEVIL";

			ObscuredPrefs.SetInt("CurrentSkin", 27);
		}else if(ObscuredPrefs.GetBool("Milestone2")){
			topSprite = milestone2top;
			botSprite = milestone2bot;
			skinSprite = rewardSkin2;
			skinText = "CUTE ANGEL";

			ObscuredPrefs.SetInt("CurrentSkin", 26);
		}else if(ObscuredPrefs.GetBool("Milestone1")){
			topSprite = milestone1top;
			botSprite = milestone1bot;
			skinSprite = rewardSkin1;
			skinText = "INTERGALACTIC ROBOT";

			ObscuredPrefs.SetInt("CurrentSkin", 25);
		}else{
			topSprite = milestone1top;
			botSprite = milestone1bot;
			skinSprite = rewardSkin1;
			skinText = "INTERGALACTIC ROBOT";
		}

		name.text = skinText;
		top.sprite = topSprite;
		bot.sprite = botSprite;
		skin.sprite = skinSprite;
	}
}
