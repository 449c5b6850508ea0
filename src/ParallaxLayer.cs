/*
 * Each Move call lowers the layer's local y by delta multiplied by parallaxFactor.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour 
{
	public float parallaxFactor;

	public void Move(float delta) {
		Vector3 newPos = transform.localPosition;
		newPos.y -= delta * parallaxFactor;
	
		transform.localPosition = newPos;
	}
}
