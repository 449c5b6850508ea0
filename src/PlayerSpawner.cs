/*
 * Creates the player character. Awake reads the saved skin, removes any existing Player-tagged
 * object, and then either picks a random unlocked skin or loads the saved one. SelectPlayer saves
 * the ID, instantiates the matching prefab into the static player field, and asks GameController
 * to reassign its player, which lets other classes such as ReviveController reach the current
 * player.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerSpawner : MonoBehaviour {

	private static PlayerSpawner Instance;

	public static GameObject player;

	public static int current;
	public Transform spawnPosition;

	private GameController gameController;


	#region Main class methods
	void Awake() {
		Instance = this;
		gameController = GameObject.FindObjectOfType<GameController>();
		current = ObscuredPrefs.GetInt("CurrentSkin");

		DestroyOldPlayer ();

		if (ObscuredPrefs.GetBool("Random")){
			RandomizePlayer ();
		} else {
			SelectPlayer(current);
		}
	}
	
	void Start() {

	}
	#endregion


	/// <summary>
	/// A skin counts as unlocked when the bool pref keyed by its index string is true. The upper
	/// bound of Random.Range is exclusive, so each unlocked skin is equally likely. With none
	/// unlocked, Range returns 0 and indexing the empty list throws.
	/// </summary>
	private void RandomizePlayer(){
		List<int> unlockedSkins = new List<int> ();
		for (int i = 0; i < SkinsController.SKINS_AMOUNT; i++){
			if (ObscuredPrefs.GetBool (i.ToString ())) {
				unlockedSkins.Add (i);
			}

		}
		Debug.Log ("Unlocked skins count = "+unlockedSkins.Count);
		int choice = Random.Range (0, unlockedSkins.Count);
		SelectPlayer(unlockedSkins[choice]);
	}

	public void SelectPlayer(int ID){
		// ID 0 is replaced by 1 before it is saved.
		if (ID == 0){
			// can't open default character, forcing to load Kosmo 1
			ID = 1;
		}
		current = ID;
		ObscuredPrefs.SetInt("CurrentSkin", ID);
		DestroyOldPlayer ();
		LoadAndInstantiatePlayer ();
		gameController.ReassignPlayer ();
	}

	private void DestroyOldPlayer(){
		Destroy (GameObject.FindWithTag ("Player"));
	}

	private void LoadAndInstantiatePlayer(){
		// For example, current 3 loads "Characters/skin3". A missing prefab falls back to kosmo1.
		GameObject newPlayer = (GameObject)Resources.Load ("Characters/skin"+current.ToString());
		if (newPlayer == null){
			// couldnt find prefab - dissapearing from unlocked skins
			newPlayer = (GameObject)Resources.Load ("Characters/kosmo1");
			Debug.Log ("prefab not found! loading default character");
		}
		player = Instantiate(newPlayer, spawnPosition.position, spawnPosition.rotation);

		SoundController.GetInstance().SwitchCharacterSounds();
	}

	public static PlayerSpawner GetInstance(){
		return Instance;
	}

}
