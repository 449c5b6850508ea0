/*
 * Fades an AudioSource by its vertical distance to the scene's AudioListener, recomputed every 0.1
 * seconds after a 0.5-second start delay.
 */
using UnityEngine;

public class VolumeByDistance : MonoBehaviour
{
    public float maxDistance = 6.0f;
    public float volumeModifier = 0.5f;

    private float distance;
    private AudioSource source;
    private Transform listenerPos;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
        listenerPos = FindObjectOfType<AudioListener>().transform;
    }

    private void Start()
    {
        InvokeRepeating("UpdateVolume", 0.5f, 0.1f);
    }

    private void Update()
    {
    }

    private void UpdateVolume()
    {
        distance = Mathf.Abs(transform.position.y - listenerPos.position.y);
        // Linear falloff scaled by volumeModifier: with the defaults, 3 units away gives (1 - 3/6)
        // * 0.5 = 0.25.
        source.volume = (1.0f - distance / maxDistance) * volumeModifier;
    }
}
