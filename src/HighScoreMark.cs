/*
 * When the player touches this marker, it turns off its collider, swaps the text for particles,
 * plays a sound and destroys itself after two seconds.
 */
using UnityEngine;

public class HighScoreMark : MonoBehaviour
{
    public GameObject particles;
    public GameObject text;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player")
        {
            return;
        }
        GetComponent<BoxCollider2D>().enabled = false;
        text.SetActive(false);
        particles.SetActive(true);
        SoundController.GetInstance().PlayBestBeaten();
        Destroy(this.gameObject, 2f);

    }
}
