/*
 * Controls the player character. Update reads keyboard and touch input and sets jump flags, and
 * FixedUpdate turns those flags into forces, so a jump is applied on the next physics step. A
 * tutorial mode gates which side may be tapped until three jumps are done. A checkpoint mode takes
 * over velocity to climb automatically. Death hands off to the revive or game-over flow, and
 * collisions handle pickups, walls and enemies.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerController : MonoBehaviour {

	public int playerID;

	public ObscuredBool godMode = false;
	public bool movesRight = true;
	public bool movesUp = true;

	bool jumpLeft;
	bool jumpRight;
	public ParticleSystem jetpackParticleLeft;
	public ParticleSystem jetpackParticleRight;
	public ObscuredBool doubleStars;

	/// <summary>
	/// Set in Awake, so GetInstance returns the most recently awakened player.
	/// </summary>
	private static PlayerController Instance;

	public float flapPower;
	public float speed;
	public float gravityScale;
	private bool dead;
	private bool dying;
	public bool gameStarted;

	public Animator playerAnimator;
	public Animator playerBodyAnimator;
	public Transform playerBodyTransform;

	private GameObject wallParticle;
	private GameObject wallSpaceParticle;

	public PhysicsMaterial2D materialActive;
	public PhysicsMaterial2D materialInactive;
	private bool didFlap;
	private bool movementBlocked;
	private float deathCooldown;

	private float maxVelocity = 125f;

	private CircleCollider2D playerCollider;
	private Rigidbody2D rigidBody;

	public string killerName;
	public string moduleName;

	private GameController gameController;
	private Tutorial tutorial;
	private bool tutorialControl;
	private int tutorialJumps;

	private bool revivedTap;

	private int touchCount;

	private bool checkpoint;
	private float checkpointStartTime;

	private LevelSpawner levelSpawner;

	/// <summary>
	/// Coins collected in this session, counted 1 or 2 per pickup depending on doubleStars.
	/// </summary>
	public int coint;
	public float totalTimeInGame;
	#region Main class methods
	public static PlayerController GetInstance(){
		return Instance;
	}

	
	void Awake() {
		Instance = this;

		wallParticle = Resources.Load<GameObject> ("WallParticle");
		wallSpaceParticle = Resources.Load<GameObject> ("WallSpaceParticle");

		gameController = GameObject.FindObjectOfType<GameController> ();

		playerCollider = GetComponent<CircleCollider2D> ();
		rigidBody = GetComponent<Rigidbody2D> ();
	}

	
	void Start() {

		// In a tutorial game, input goes through ProcessInputTutorial until tutorialJumps reaches
		// 3.
		if (GameController.TutorialGame){
			tutorial = GameObject.FindObjectOfType<Tutorial>();
			tutorialControl = true;
			tutorialJumps = 0;
		}
	}

	
	void Update() {

		// With gravity at zero a dead body stays where it is. Otherwise gravityScale is re-applied
		// every frame, which overrides any gravity value set elsewhere.
		if (dying || dead) {
			rigidBody.gravityScale = 0f;
		} else {
			rigidBody.gravityScale =  gravityScale;
		}

		// Tilts the body against its horizontal velocity by 5 degrees per unit, so velocity.x 3
		// gives -15 degrees.
		playerBodyTransform.localRotation = Quaternion.Euler (0, 0, -rigidBody.velocity.x * 5);


		// Input is read only after JumpUp has set gameStarted. movementBlocked is not checked in
		// tutorial mode.
		if (gameStarted && !dead) {

			if (tutorialControl){
				ProcessInputTutorial();
			} else if (!movementBlocked) {
				 ProcessInput();
			}
		}
	}

	/// <summary>
	/// Every touch that begins this frame counts. A touch on the left half calls JumpLeft and one
	/// on the right half calls JumpRight. Touches in the top seventh of the screen are ignored.
	/// </summary>
	void ProcessInput() {
		
		if (Input.GetKeyDown(KeyCode.LeftArrow)){
			JumpLeft();
		}
		if (Input.GetKeyDown(KeyCode.RightArrow)){
			JumpRight();
		}
		
		
		touchCount = Input.touchCount;
		for (int i = 0; i < touchCount; i++){
			
			Touch touch = Input.touches[i];
			
			TouchPhase phase = touch.phase;
			if (phase == TouchPhase.Began){
				if (touch.position.x < Camera.main.pixelWidth / 2){
					// This uses integer arithmetic, so a height of 1400 px gives (1400*6)/7 =
					// 1200, and touches above y 1200 do nothing.
					if (touch.position.y < (Camera.main.pixelHeight * 6)/7){
						JumpLeft();	
					}
				} else {
					if (touch.position.y < (Camera.main.pixelHeight * 6)/7){
						JumpRight();	
					}
				}
			}
		}
	}

	/// <summary>
	/// Forces the order of jumps. At count 0 only a right jump is accepted, at count 1 only a left
	/// jump, and at count 2 either side. Each accepted jump increments the count. Only the first
	/// touch is examined.
	/// </summary>
	void ProcessInputTutorial(){
		
		if (Input.GetKeyDown(KeyCode.LeftArrow)){
			if (tutorialJumps == 1 || tutorialJumps == 2){
				JumpLeft();

				if (tutorialJumps == 1){
					tutorial.StepTwoCompleted();
				}
				
				tutorialJumps++;
			}
		}

		if (Input.GetKeyDown(KeyCode.RightArrow)){
			if (tutorialJumps == 0 || tutorialJumps == 2){
				JumpRight();

				if (tutorialJumps == 0){
					tutorial.StepOneCompleted();
				}
				tutorialJumps++;
			}
		}
		
		
		if (Input.touchCount > 0){
			Touch touch = Input.touches[0];
			TouchPhase phase = touch.phase;
			if (phase == TouchPhase.Began){
				if (touch.position.x < Camera.main.pixelWidth / 2){
					if (tutorialJumps == 1 || tutorialJumps == 2){
						JumpLeft();

						if (tutorialJumps == 1){
							tutorial.StepTwoCompleted();
						}
						
						tutorialJumps++;
					}
				} else {
					if (tutorialJumps == 0 || tutorialJumps == 2){
						JumpRight();

						if (tutorialJumps == 0){
							tutorial.StepOneCompleted();
						}
						tutorialJumps++;
					}
				}
			}
		}
		
		
		// After the third jump, normal input takes over and interpolation is switched off.
		if (tutorialJumps == 3){
			tutorialControl = false;
			tutorial.StepThreeCompleted();
			rigidBody.interpolation = RigidbodyInterpolation2D.None;
		}
	}

	// jumping methods
	void JumpLeft() {
		// FixedUpdate consumes didFlap. The opposite-side jetpack fires for 0.4 s, and cancelling
		// first restarts that timer, so rapid taps keep it lit.
		didFlap = true;
		jumpLeft = true;
		jumpRight = false;
		
		jetpackParticleRight.emissionRate = 15;
		jetpackParticleLeft.emissionRate = 0;

		CancelInvoke("jetpackStopRight");
		Invoke("jetpackStopRight", 0.4f);

		playerBodyAnimator.SetTrigger ("bounce");

		SoundController.GetInstance().PlayJump();

		if (revivedTap){
			revivedTap = false;
			UIController.GetInstance().HideRevivedTap();
		}
	}

	
	void JumpRight() {
		didFlap = true;
		jumpLeft = false;
		jumpRight = true;

		jetpackParticleLeft.emissionRate = 15;
		jetpackParticleRight.emissionRate = 0;
		CancelInvoke("jetpackStopLeft");
		Invoke("jetpackStopLeft", 0.4f);

		playerBodyAnimator.SetTrigger ("bounce");
		SoundController.GetInstance().PlayJump();

		if (revivedTap){
			revivedTap = false;
			UIController.GetInstance().HideRevivedTap();
		}
	}

	/// <summary>
	/// Starts the game with a single upward force of 500, applied directly rather than through the
	/// didFlap path. Both jetpacks are left emitting.
	/// </summary>
	public void JumpUp(){
		gameStarted = true;

		rigidBody.AddForce(new Vector2(0,500));

		jetpackParticleLeft.emissionRate = 25;
		jetpackParticleRight.emissionRate = 25;

		playerBodyAnimator.SetTrigger ("bounce");

		SoundController.GetInstance().PlayJump();

		if (tutorialControl){
			tutorial.StepOneStart();
		}
	}
		
	/// <summary>
	/// Blocks input and disables the collider while FixedUpdate drives the climb. CheckpointEnd
	/// undoes each of these once y reaches 100.
	/// </summary>
	public void CheckpointStart(){
		levelSpawner = LevelSpawner.GetInstance();
		checkpoint = true;
		movementBlocked = true;
		playerCollider.enabled = false;

		// set high speed
		CameraFollow.GetInstance().ChangeFollowSpeedCheckpoint();

		jetpackParticleLeft.emissionRate = 99;
		jetpackParticleRight.emissionRate = 99;

		checkpointStartTime = Time.time;
	}

	private void CheckpointEnd(){
		checkpoint = false;
		movementBlocked = false;
		rigidBody.velocity = new Vector2 (0,0);
		playerCollider.enabled = true;
		CameraFollow.GetInstance().ChangeFollowSpeedNormal();
		jetpackParticleLeft.emissionRate = 0;
		jetpackParticleRight.emissionRate = 0;
	}
	#endregion
	


	// update at fixed time intervals
	void FixedUpdate() {
		// A dead player gets no physics control, and pending flaps are not applied.
		if (dead) {
			return;
		}


		if (checkpoint) {
			// Below y 100, where the climb runs, 275 - y exceeds 175, so the clamp gives 150. For
			// example, y 40 gives 235, clamped to 150.
			float climbSpeed = Mathf.Clamp(275f - transform.position.y, 5f, 150f);
			rigidBody.velocity = new Vector2 (0, climbSpeed);

			if (transform.position.y >= 100f){
				CheckpointEnd();
				// Replaces the zero velocity that CheckpointEnd set with a small upward drift.
				rigidBody.velocity = new Vector2 (0, 5);
			}
		}


		// Zero velocity counts as moving right and moving up.
		if (rigidBody.velocity.x < 0){
			movesRight = false;
		} else {
			movesRight = true;
		}

		if (rigidBody.velocity.y < 0){
			movesUp = false;
		} else {
			movesUp = true;
		}


		if (didFlap) {
			// Clearing the velocity first gives every flap the same impulse whatever the previous
			// motion was. The jump direction flags stay set after didFlap is cleared.
			rigidBody.velocity = Vector2.zero;
			rigidBody.AddForce(Vector2.up * (flapPower));
			
			if (jumpRight) {
				rigidBody.AddForce(Vector2.right * (speed));
			} else 	if (jumpLeft) {
				rigidBody.AddForce(Vector2.right * (-speed));
			}
			
			didFlap = false;
		}
	}

	#region Jetpacks control
	void jetpackStopLeft(){
		jetpackParticleLeft.emissionRate = 0;
	}
	void jetpackStopRight(){
		jetpackParticleRight.emissionRate = 0;
	}
	#endregion
	
	/// <summary>
	/// A revive is offered only if canRevive is set and the score, cast to int, is strictly above
	/// the threshold. With a threshold of 10, a score of 10 goes straight to GameOver.
	/// </summary>
	public void KillPlayer() {
		SoundController.GetInstance().PlayDeath();
		playerAnimator.SetTrigger ("Death");
		playerCollider.enabled = false;
		rigidBody.gravityScale = 0;
		rigidBody.velocity = Vector2.zero;
		dead = true;

		// show revive screen if available
		if (ReviveController.GetInstance().canRevive && (int)gameController.score > ReviveController.GetInstance().REVIVE_TRESHHOLD_SCORE){
			UIController.GetInstance().ShowRevive();
		} else {
			gameController.GameOver();
		}
	}

	/// <summary>
	/// revivedTap makes the next JumpLeft or JumpRight hide the revived-tap prompt.
	/// </summary>
	public void RevivePlayer () {

		playerAnimator.SetTrigger ("Revive");
		playerCollider.enabled = true;
		rigidBody.gravityScale = gravityScale;
		rigidBody.velocity = Vector2.zero;
		revivedTap = true;

		dead = false;
	}


	#region powerups
	/// <summary>
	/// Turns on godMode for one second, then DisableInvincibility turns it off through Invoke.
	/// </summary>
	void EnableInvincibility() {
		godMode = true;

		Debug.Log ("enableInvincibility");
		Invoke("DisableInvincibility", 1);
	}

	void DisableInvincibility() {
		Debug.Log ("disableInvincibility");
		godMode = false;
	}
	#endregion

	#region collision management
	/// <summary>
	/// Adds to both the saved coin total in ObscuredPrefs and the session count. The pickup's
	/// sprite and collider are disabled, so it cannot be counted again during the 0.5 s before it
	/// is destroyed, while its particle system plays.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "PickUp"){

			SoundController.GetInstance().PlayCollect();
			if (doubleStars){
				ObscuredPrefs.SetInt("coins", ObscuredPrefs.GetInt("coins") + 2);
				coint+=2;
			} else {
				ObscuredPrefs.SetInt("coins", ObscuredPrefs.GetInt("coins") + 1);
				coint+=1;

			}

			other.GetComponent<SpriteRenderer>().enabled = false;

			other.GetComponent<ParticleSystem> ().Play ();
					
			other.GetComponent<CircleCollider2D>().enabled = false;

			Destroy(other.gameObject, 0.5f);
		}
	}
	
	/// <summary>
	/// Wall hits spawn a particle at the first contact point and play a sound even in godMode.
	/// godMode only skips the enemy check below.
	/// </summary>
	void OnCollisionEnter2D(Collision2D col) {
		if (col.gameObject.tag == "Wall") {
			Vector3 pos = col.contacts [0].point;
			Instantiate (wallParticle, pos, Quaternion.identity);
			SoundController.GetInstance().PlayHit();
		} else if (col.gameObject.tag == "WallSpace") {
			Vector3 pos = col.contacts [0].point;
			Instantiate (wallSpaceParticle, pos, Quaternion.identity);
			SoundController.GetInstance().PlayHit();
		}
			
		if (godMode) {
			// dont hurt the player
			return;
		}
	
		if (col.gameObject.tag == "Enemy") {
			
			SoundController.GetInstance().PlayEnemyCollision();
			KillPlayer();
		}
	}
	#endregion

	public void MoveToRevivePosition(Vector3 pos){
		playerCollider.enabled = false;
		jetpackParticleLeft.emissionRate = 10;
		jetpackParticleRight.emissionRate = 10;
		// The collider stays off for the 0.5 s tween. iTween then calls EnableCollider by name on
		// this GameObject.
		iTween.MoveTo (gameObject, iTween.Hash ("position", pos, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "EnableCollider"));
	}

	private void EnableCollider(){
		playerCollider.enabled = true;
		jetpackParticleLeft.emissionRate = 0;
		jetpackParticleRight.emissionRate = 0;
		SoundController.GetInstance().PlayJump();
	}


	/// <summary>
	/// Blocks ProcessInput for t seconds. CheckpointEnd also clears this flag, and it can do so
	/// earlier.
	/// </summary>
	public void BlockMovement(float t){
		movementBlocked = true;
		Invoke ("UnblockMovement", t);

	}

	private void UnblockMovement(){
		movementBlocked = false;
	}
}
