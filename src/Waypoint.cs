/*
 * Draws a red wire sphere of radius 0.25 at the object's position in the Scene view.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(this.transform.position, 0.25f);
	}
}
