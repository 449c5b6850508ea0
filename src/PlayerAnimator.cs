/*
 * Holds a single PlayerController reference that is assigned in the Inspector.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour {

	public PlayerController playerController;



}
