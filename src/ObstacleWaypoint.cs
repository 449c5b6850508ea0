/*
 * Sends the object from waypoint to waypoint in an endless loop with iTween. Each leg is timed so
 * the object covers the distance at speed, and an optional warning animation plays one stop ahead.
 */
using UnityEngine;

public class ObstacleWaypoint : MonoBehaviour {
	private int currentWaypoint;
	public bool showsWarning;
	public float speed = 20;
	public int startingWaypointIndex;
	public EaseType easeType;
	
	public Transform[] waypoints;
	public Animator[] warning;
	
	/// <summary>
	/// Replaces the warning array with each waypoint's Animator, index for index.
	/// </summary>
	void Awake(){
		if (showsWarning) {
			warning = new Animator[waypoints.Length];
			for(int i = 0;i<waypoints.Length;i++){
				warning[i] = waypoints[i].GetComponent<Animator>();
			}
		}
	}

	void Start () {
		if (waypoints != null && waypoints.Length > 1) {
			transform.position = waypoints [startingWaypointIndex].position;
			currentWaypoint = startingWaypointIndex;
			MoveToWaypoint ();
		}
	}

	void OnDrawGizmos(){
		if (waypoints != null && waypoints.Length > 1) {
			iTween.DrawLine (waypoints, Color.yellow);
		}
	}

	void MoveToWaypoint()
	{
		// Example: 40 units at speed 20 gives a 2 s leg. Because Start puts the object on the
		// start waypoint, the first leg has zero length. oncomplete calls this method again by
		// name, chaining the legs forever.
		float timeToWaypoint = Vector3.Distance(transform.position, waypoints[currentWaypoint].position) / speed;
				iTween.MoveTo (this.gameObject, iTween.Hash (
					"position", waypoints [currentWaypoint], 
					"time", timeToWaypoint,
					"easetype", easeType.ToString(),
					"oncomplete", "MoveToWaypoint"
				));
				// Warns at the waypoint after the current target, wrapping to index 0.
				if(showsWarning){
					int nextWaypoint = currentWaypoint + 1;
					if(nextWaypoint > waypoints.Length - 1) nextWaypoint = 0;
					warning[nextWaypoint].SetTrigger("Show");
				}
				currentWaypoint++;
				if (currentWaypoint > waypoints.Length - 1) {
					currentWaypoint = 0;
				}
	}
	
	/// <summary>
	/// The names are passed to iTween as strings, so they must match its ease names.
	/// </summary>
	public enum EaseType
	{
		linear,
		spring,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic
	}
}
