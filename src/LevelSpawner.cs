/*
 * When something enters its trigger, it picks a random prefab from a pool chosen by score and
 * instantiates it at the spawner. Before that, the spawner moves up by the previous module's size,
 * so it walks upward one module at a time. Picked prefabs are removed from their pool until
 * spaceForever is set, so entries do not repeat within a run. It records where the first space
 * module ends, which GetCheckpointPosition returns.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class LevelSpawner : MonoBehaviour {

	public List<GameObject> levelsTutorial;
	public List<GameObject> levelsSky1;
	public List<GameObject> levelsSky2;
	public List<GameObject> levelsSky3;
	public List<GameObject> levelsSpace0;
	public List<GameObject> levelsSpace1;
	public List<GameObject> levelsSpace2;
	public List<GameObject> levelsSpace3;
	public List<GameObject> levelsSpace4;
	public List<GameObject> levelsSpaceForever;

	public GameObject levelToBeCont;

	public bool testMode;
	public GameObject testModule;

	private static LevelSpawner Instance;

	private ObscuredInt score;
	private GameController gameController;
	private bool spaceForever;

	private float levelSize = 6f;

	private bool tutorial = true;

	private bool firstSpaceModule;
	private bool firstSpaceSpawned;
	private float firstSpaceModuleEndPositionY;

	private void Awake(){
		gameController = GameObject.FindObjectOfType<GameController>();
		Instance = this;
	}

	/// <summary>
	/// Score is read fresh on every trigger. The tutorial pool is used only while the spawner is
	/// below y 100, and only once, because SpawnTutorialModule clears tutorial.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other){
		score = gameController.GetScore();

		if(testMode){
			SpawnTestModule();
		}
		else{
			if(tutorial){
				if(transform.position.y < 100){
					SpawnTutorialModule();
				}
				else{
					SpawnNormalModule();
				}
			}
			else{
				SpawnNormalModule();

			}
		}
	}

	/// <summary>
	/// Thresholds are checked in rising order. For example, score 240 passes 235 but is under 290,
	/// so it uses levelsSpace1; score 230 uses levelsSpace0.
	/// </summary>
	private void SpawnNormalModule(){
		if(score < 72){
			SpawnModule(levelsSky1);
		}
		else if (score < 150){
			SpawnModule(levelsSky2);
		}
		else if (score < 225){
			SpawnModule(levelsSky3);
		}
		else if (score < 235){
			// This is true only until one levelsSpace0 spawn has recorded the checkpoint position.
			firstSpaceModule = !firstSpaceSpawned;
			SpawnModule(levelsSpace0);
			
		}
		else if (score < 290){
			SpawnModule(levelsSpace1);
		}
		else if (score < 350){
			SpawnModule(levelsSpace2);
		}
		else if (score < 700){
			SpawnModule(levelsSpace3);
		}
		else if (score < 800){
			SpawnModule(levelsSpace4);
		}
		else{
			SpawnModule(levelsSpaceForever);
			// It is set after this spawn, so the first pick from levelsSpaceForever is still
			// removed; later picks are not.
			spaceForever = true;
		}
	}

	/// <summary>
	/// Checkpoint start: the spawner jumps to y 100 and spawns from levelsSpace0. Afterwards it
	/// sits above y 100, so the tutorial branch is skipped.
	/// </summary>
	public void SpawnCheckpointModule(){
		gameObject.transform.localPosition = new Vector3(0, 100, 0);
		firstSpaceModule = !firstSpaceSpawned;
		SpawnModule(levelsSpace0);
	}

	/// <summary>
	/// Order matters: the spawner moves by the previous module's size, then instantiates, then
	/// levelSize takes the new module's size. For example, from y 0 with the initial 6, a module
	/// lands at y 6; if its moduleSize is 12, the next lands at y 18.
	/// </summary>
	private void SpawnModule(List<GameObject> levels){
		int randomModule = Random.Range(0,levels.Count);
		
		gameObject.transform.localPosition = new Vector3(0, gameObject.transform.localPosition.y + levelSize, 0);
		Instantiate(levels[randomModule], gameObject.transform.position, Quaternion.identity);
		levelSize = levels[randomModule].GetComponent<LevelModule>().moduleSize;

		if(firstSpaceModule){
			// The checkpoint is half a unit below this module's spawn point.
			firstSpaceModuleEndPositionY = gameObject.transform.localPosition.y-0.5f;
			firstSpaceSpawned = true;
			firstSpaceModule = false;
		}
		
		if(!spaceForever){
			levels.Remove(levels[randomModule]);
		}
	}

	/// <summary>
	/// The pick is not removed from the tutorial pool; clearing tutorial makes this the only
	/// tutorial spawn.
	/// </summary>
	private void SpawnTutorialModule(){
		tutorial = false;
		int randomModule = Random.Range(0,levelsTutorial.Count);
		
		gameObject.transform.localPosition = new Vector3(0, gameObject.transform.localPosition.y + levelSize, 0);
		Instantiate(levelsTutorial[randomModule], gameObject.transform.position, Quaternion.identity);
		levelSize = levelsTutorial[randomModule].GetComponent<LevelModule>().moduleSize;
	}

	/// <summary>
	/// Test mode places the same testModule again every time.
	/// </summary>
	private void SpawnTestModule(){
		gameObject.transform.localPosition = new Vector3(0, gameObject.transform.localPosition.y + levelSize, 0);
		Instantiate(testModule, gameObject.transform.position, Quaternion.identity);
		levelSize = testModule.GetComponent<LevelModule>().moduleSize;
	}

	public float GetCheckpointPosition(){
		Debug.Log("checkpoint position = "+firstSpaceModuleEndPositionY);
		return firstSpaceModuleEndPositionY;
	}

	public static LevelSpawner GetInstance(){
		return Instance;
	}
}
