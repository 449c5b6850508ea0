/*
 * Moves a 2D hazard by setting its Rigidbody2D velocity only when it reaches a bound: a horizontal
 * limit flips the x sign and keeps the y sign, and a vertical limit does the reverse. In mixed
 * mode a bounce may also switch between the main and the alternate speed pair, re-rolled at most
 * once per half second, with a particle trail showing the alternate one. Start sets up an optional
 * hinge motor, then the first velocity and facing.
 */
using UnityEngine;

public class Obstacle: MonoBehaviour {
	public GameObject particleCollision;

	//moving related
	public bool isMoving;		//main switch for moving
	public bool isMovingX;
	public bool isMovingY;
	public bool movesRight = true;
	public bool movesUp = true;
	public bool isMixed;
	/// <summary>
	/// limitLeft and limitRight are world x values; limitUp and limitDown are offsets from the
	/// start y, made absolute in SetUpMovers.
	/// </summary>
	public float limitLeft, limitRight, limitUp, limitDown;
	public float moveSpeedX, moveSpeedY;
	public float mixedSpeedX, mixedSpeedY;
	public bool flipSprite;
	Rigidbody2D rb2d;
	/// <summary>
	/// Unflipped x scale taken in Awake, so flips change only the sign, never the size.
	/// </summary>
	float scaleX;
	float mixedChangeTimer;
	float mixedChangeWait = 0.5f;
	int changeSpeed; //0 alt, 1 main
	int mixedSpeedRepeats; //number of repeats in infitity mode - limits to 3
	ParticleSystem particlesTrail; //for mixed speed special fx - normal 0 - has trail, alt > 0 - doesn't

	//rotator related
	public bool isRotator;
	public float rotateSpeed = 100f;
	public float rotateRadius;
	HingeJoint2D rotateJoint;

	public Vector2 testVelocity;

	void Awake(){
		rb2d = GetComponent<Rigidbody2D> ();
		scaleX = transform.localScale.x;
	}

	void Start(){
		SetUpRotator ();
		SetUpMovers ();
	}

	void Update(){
		if (isMoving ) {
			if (isMovingX) {
				MoveHorizontally ();
			}
			if (isMovingY) {
				MoveVertically ();
			}

			testVelocity = rb2d.velocity;
		}

		if (isMixed) {
			mixedChangeTimer += Time.deltaTime;
		}

		if (isRotator && isMixed) {
			UpdateMixedRotator ();
		}
	}

	/// <summary>
	/// Between limits the rigidbody keeps its velocity. Clamping to the limit stops overshoot, and
	/// while the obstacle sits exactly on it the branch runs again on the next frame and sets the
	/// velocity again.
	/// </summary>
	void MoveHorizontally(){
		if (transform.position.x <= limitLeft) {
			transform.position = new Vector3 (limitLeft, transform.position.y, 0);
			if (isMixed) {
				MoveHorizontallyMixedRight ();
			} else {
				MoveHorizontallyNormalRight ();
			}
			movesRight = true;
			FlipIfNeeded ();
		}
		
		if (transform.position.x >= limitRight) {
			transform.position = new Vector3 (limitRight, transform.position.y, 0);
			if (isMixed) {
				MoveHorizontallyMixedLeft ();
			} else {
				MoveHorizontallyNormalLeft ();
			}
			movesRight = false;
			FlipIfNeeded ();
		}
	}

	void MoveVertically(){
		if (transform.position.y <= limitDown) {
			transform.position = new Vector3 (transform.position.x, limitDown, 0);
			if (isMixed) {
				MoveVerticallyMixedUp ();
			} else {
				MoveVerticallyNormalUp ();
			}
			movesUp = true;
		}
		
		if (transform.position.y >= limitUp) {
			transform.position = new Vector3 (transform.position.x, limitUp, 0);
			if (isMixed) {
				MoveVerticallyMixedDown ();
			} else {
				MoveVerticallyNormalDown ();
			}
			movesUp = false;
		}
	}

	/// <summary>
	/// Keeps vertical travel from movesUp, so a sideways bounce leaves the vertical direction
	/// alone.
	/// </summary>
	void MoveHorizontallyNormalRight(){
		if (movesUp) {
			rb2d.velocity = new Vector2 (moveSpeedX, moveSpeedY);
		} else {
			rb2d.velocity = new Vector2 (moveSpeedX, -moveSpeedY);
		}
	}

	void MoveHorizontallyNormalLeft(){
		if (movesUp) {
			rb2d.velocity = new Vector2 (-moveSpeedX, moveSpeedY);
		} else {
			rb2d.velocity = new Vector2 (-moveSpeedX, -moveSpeedY);
		}
	}

	/// <summary>
	/// changeSpeed 0 selects the alternate mixedSpeed pair and 1 selects the main moveSpeed pair;
	/// the other three mixed methods choose the same way.
	/// </summary>
	void MoveHorizontallyMixedRight(){
		if (mixedChangeTimer > mixedChangeWait) {
			RandomizeMixedSpeed ();
		}
		if (movesUp) {
			if (changeSpeed == 0) {
				rb2d.velocity = new Vector2 (mixedSpeedX, mixedSpeedY);
			} else {
				rb2d.velocity = new Vector2 (moveSpeedX, moveSpeedY);
			}
		} else {
			if (changeSpeed == 0) {
				rb2d.velocity = new Vector2 (mixedSpeedX, -mixedSpeedY);
			} else {
				rb2d.velocity = new Vector2 (moveSpeedX, -moveSpeedY);
			}
		}
	}

	void MoveHorizontallyMixedLeft(){
		if (mixedChangeTimer > mixedChangeWait) {
			RandomizeMixedSpeed ();
		}
		if (movesUp) {
			if (changeSpeed == 0) {
				rb2d.velocity = new Vector2 (-mixedSpeedX, mixedSpeedY);
			} else {
				rb2d.velocity = new Vector2 (-moveSpeedX, moveSpeedY);
			}
		} else {
			if (changeSpeed == 0) {
				rb2d.velocity = new Vector2 (-mixedSpeedX, -mixedSpeedY);
			} else {
				rb2d.velocity = new Vector2 (-moveSpeedX, -moveSpeedY);
			}
		}
	}

	void FlipIfNeeded(){
		if (flipSprite) {
			if (movesRight) {
				transform.localScale = new Vector3 (scaleX, transform.localScale.y, 1);
			} else {
				transform.localScale = new Vector3 (-scaleX, transform.localScale.y, 1);
			}
		}
	}

	void MoveVerticallyNormalUp(){
		if (movesRight) {
			rb2d.velocity = new Vector2 (moveSpeedX, moveSpeedY);
		} else {
			rb2d.velocity = new Vector2 (-moveSpeedX, moveSpeedY);
		}
	}

	void MoveVerticallyNormalDown(){
		if (movesRight) {
			rb2d.velocity = new Vector2 (moveSpeedX, -moveSpeedY);
		} else {
			rb2d.velocity = new Vector2 (-moveSpeedX, -moveSpeedY);
		}
	}

	void MoveVerticallyMixedUp(){
		if (mixedChangeTimer > mixedChangeWait) {
			RandomizeMixedSpeed ();
		}
		if (movesRight) {
			if (changeSpeed == 0) {
				rb2d.velocity = new Vector2 (mixedSpeedX, mixedSpeedY);
			} else {
				rb2d.velocity = new Vector2 (moveSpeedX, moveSpeedY);
			}
		} else {
			if (changeSpeed == 0) {
				rb2d.velocity = new Vector2 (-mixedSpeedX, mixedSpeedY);
			} else {
				rb2d.velocity = new Vector2 (-moveSpeedX, moveSpeedY);
			}
		}
	}

	void MoveVerticallyMixedDown(){
		if (mixedChangeTimer > mixedChangeWait) {
			RandomizeMixedSpeed ();
		}
		if (movesRight) {
			if (changeSpeed == 0) {
				rb2d.velocity = new Vector2 (mixedSpeedX, -mixedSpeedY);
			} else {
				rb2d.velocity = new Vector2 (moveSpeedX, -moveSpeedY);
			}
		} else {
			if (changeSpeed == 0) {
				rb2d.velocity = new Vector2 (-mixedSpeedX, -mixedSpeedY);
			} else {
				rb2d.velocity = new Vector2 (-moveSpeedX, -moveSpeedY);
			}
		}
	}

	/// <summary>
	/// Draws 0 or 1 and counts repeats of the current choice; a second repeat in a row forces the
	/// other value. Example: at 0, drawing 0 gives repeats 1 and keeps 0; drawing 0 again gives
	/// repeats 2, so it switches to 1 and repeats returns to 0.
	/// </summary>
	void RandomizeMixedSpeed(){
		int rint = Random.Range (0, 2);
		if (rint == changeSpeed) {
			mixedSpeedRepeats++;
		} else {
			mixedSpeedRepeats = 0;
		}
		
		if (mixedSpeedRepeats < 2) {	//valid randomize
			changeSpeed = rint;
		} else {
			if (rint == 0) {
				changeSpeed = 1;
				mixedSpeedRepeats = 0;
			} else if (rint == 1) {
				changeSpeed = 0;
				mixedSpeedRepeats = 0;
			}
		}
		mixedChangeTimer = 0;
		if (particlesTrail) {
			SetParticleEmission ();
		}
	}

	/// <summary>
	/// The trail emits 5 at the alternate speed and nothing at the main speed.
	/// </summary>
	void SetParticleEmission(){
		if (changeSpeed == 0) {
			particlesTrail.emissionRate = 5;
		} else {
			particlesTrail.emissionRate = 0;
		}
	}

	void UpdateMixedRotator(){
	}

	/// <summary>
	/// The hinge point on the body sits rotateRadius above its pivot, and the connected anchor
	/// takes the start world position. The motor turns at rotateSpeed with up to 10000 torque.
	/// </summary>
	void SetUpRotator(){
		if (isRotator) {
			rotateJoint = GetComponent<HingeJoint2D> ();
			rotateJoint.anchor = new Vector2 (0, rotateRadius);
			rotateJoint.connectedAnchor = new Vector2 (transform.position.x, transform.position.y);
			
			JointMotor2D mot = new JointMotor2D ();
			mot.motorSpeed = rotateSpeed;
			mot.maxMotorTorque = 10000;
			rotateJoint.motor = mot;
		}
	}

	/// <summary>
	/// Must run once, since adding the start y again would shift the vertical limits. Example:
	/// start y 3 with limitUp 2 and limitDown -2 bounces between 5 and 1. The first velocity uses
	/// the main moveSpeed pair even for mixed movers, and only mixed movers look up a trail.
	/// </summary>
	void SetUpMovers(){
		if (isMoving) {
			limitUp += transform.position.y;
			limitDown += transform.position.y;

			if (movesUp && movesRight) {
				rb2d.velocity = new Vector2 (moveSpeedX, moveSpeedY);
			} else if (movesUp && !movesRight) {
				rb2d.velocity = new Vector2 (-moveSpeedX, moveSpeedY);
			} else if (!movesUp && movesRight) {
				rb2d.velocity = new Vector2 (moveSpeedX, -moveSpeedY);
			} else if (!movesUp && !movesRight) {
				rb2d.velocity = new Vector2 (-moveSpeedX, -moveSpeedY);
			}

			if (flipSprite) {
				if (movesRight) {
					transform.localScale = new Vector3 (scaleX, transform.localScale.y, 1);
				} else {
					transform.localScale = new Vector3 (-scaleX, transform.localScale.y, 1);
				}
			}
			if (isMixed) {
				particlesTrail = transform.GetComponentInChildren<ParticleSystem> ();
			}
		}
	}

	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == "Player") {
			// Spawns the hit effect at the first contact point with the Player-tagged object.
			Vector3 poi = coll.contacts [0].point;
			Instantiate (particleCollision, poi, Quaternion.identity);
		}
	}
}
