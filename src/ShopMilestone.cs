using UnityEngine;

/// <summary>
/// One milestone of the milestones carousel; its object's name is the shown name. The centred one
/// is drawn larger.
/// </summary>
public class ShopMilestone : MonoBehaviour {

	public string perk;

	public void Select() {
		transform.localScale = new Vector3(1.2f, 1.2f, 1f);
	}

	public void Deselect() {
		transform.localScale = Vector3.one;
	}
}
