/*
 * Moves the object along the named iTweenPath on itself, looping linearly; timeToLoop is one full
 * pass, and movetopath false skips any lead-in curve from its current position.
 */
using UnityEngine;

public class ObstaclePathSmooth : MonoBehaviour {
	public float timeToLoop;
	iTweenPath path;

	void Awake(){
		path = GetComponent<iTweenPath> ();
	}
	
	void Start () {
		iTween.MoveTo (this.gameObject, iTween.Hash ("path", iTweenPath.GetPath (path.pathName), 
		                                             "time", timeToLoop,
		                                             "easetype", iTween.EaseType.linear,
		                                             "looptype", iTween.LoopType.loop, 
						                             "movetopath", false));
	}
}
