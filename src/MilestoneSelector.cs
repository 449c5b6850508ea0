/*
 * A horizontal carousel of ShopMilestone children. Each frame it lowers every entry by 15 times
 * its distance from center, forming an arc, and selects the entry nearest center. Unless dragging,
 * it eases the holder toward that entry's slot. Name and perk labels refresh on change and every 5
 * frames. BeginDrag and EndDrag must be wired to drag events.
 */
using UnityEngine;
using UnityEngine.UI;

public class MilestoneSelector : MonoBehaviour {

	public RectTransform milestoneHolder;
	public RectTransform center;
	public Text nameText;
	public Text perkText;
	
	private int milestonesAmount;
	private ShopMilestone[] milestone;
	private float[] distance;
	
	private int currentMilestone;
	private int lastMilestone;
	
	private bool dragging;

	private int updateInterval;

	private void Start () {
		// Starts on index 1, so the holder needs at least two children, while lastMilestone starts
		// at 0.
		currentMilestone = 1;

		milestonesAmount = milestoneHolder.childCount;
		milestone = new ShopMilestone[milestonesAmount];
		distance = new float[milestonesAmount];

		for(int i = 0; i<milestonesAmount; i++){
			milestone[i] = milestoneHolder.GetChild(i).GetComponent<ShopMilestone>();
		}
		UpdateSkinUI();
		milestone[currentMilestone].Select();
	}
	
	private void Update () {
		CheckDistancesAndCreateArc();
		ShowClosestCharacter();
		if(!dragging){
			// Slots are 300 units apart; for example, entry 2 is centered when the holder is at x
			// -600.
			SnapToSelected(currentMilestone * -300);
		}
		updateInterval++;
		if(updateInterval >= 5){
			UpdateSkinUI();
			updateInterval = 0;
		}
	}
	
	private void CheckDistancesAndCreateArc(){
		for(int i = 0; i<milestonesAmount; i++){
			distance[i] = Mathf.Abs(center.transform.position.x - milestone[i].transform.position.x);
				
			// For example, an entry 4 units from center sits at height -60.
			float height = 15 * -Mathf.Abs(distance[i]);
				
			milestone[i].transform.localPosition = new Vector3(milestone[i].transform.localPosition.x, height, milestone[i].transform.localPosition.z);
		}
	}
	
	private void ShowClosestCharacter(){
		// Ties go to the lowest index. Updating lastMilestone makes SwapCharacter run only when
		// the nearest entry changes.
		float minDistance = Mathf.Min(distance);
		for(int i = 0; i<milestonesAmount; i++){
			if(minDistance == distance[i]){
				if(i != lastMilestone){
					currentMilestone = i;
					SwapCharacter();
				}
				lastMilestone = i;
				return;
			}
		}
	}

	private void SwapCharacter(){
		SoundController.GetInstance().PlaySwapClick();
		// The previous entry is deselected before the new one is selected.
		milestone[lastMilestone].Deselect();
		milestone[currentMilestone].Select();
		UpdateSkinUI();
	}

	private void UpdateSkinUI(){
		nameText.text = milestone[currentMilestone].name;
		perkText.text = milestone[currentMilestone].perk;
	}
	
	private void SnapToSelected(int position){
		// With a factor of 10 times deltaTime, at 60 fps each frame covers about a sixth of the
		// remaining gap.
		float newX = Mathf.Lerp(milestoneHolder.anchoredPosition.x, position, Time.deltaTime *10f );
		Vector2 newPosition = new Vector2(newX, milestoneHolder.anchoredPosition.y);
		
		milestoneHolder.anchoredPosition = newPosition;
	}
	
	public void BeginDrag (){
		dragging = true;
	}
	
	public void EndDrag (){
		dragging = false;
	}
}
