/*
 * Leapfrogs two wall fragments upward as this object climbs, polling every 0.1 seconds. Below
 * height 216 it moves the sky pair, and from there up it moves the space pair, each placed 18
 * units above the previous spawn.
 */
using UnityEngine;

public class WallSpawner : MonoBehaviour
{
    public GameObject wallFragmentSky1;
    public GameObject wallFragmentSky2;
    public GameObject wallFragmentSpace1;
    public GameObject wallFragmentSpace2;

    /// <summary>
    /// Chooses which fragment of the current pair moves next; it flips on each move and is shared
    /// by both pairs.
    /// </summary>
    private int currentWall;

    private int lastSpawnY = 5;

    void Start()
    {
        InvokeRepeating("CheckWallSpawn", 0.5f, 0.1f);
    }

    void CheckWallSpawn()
    {
        // Starting from lastSpawnY 5, climbing past 13 places a fragment at 23; the next trigger
        // is past 31, which places one at 41.
        if (transform.position.y > lastSpawnY + 8)
        {
            SetNextWall();
        }
    }

    void SetNextWall()
    {
        if (transform.position.y < 216)
            SpawnSky();
        else
            SpawnSpace();
    }

    void SpawnSky()
    {
        if (currentWall == 0)
        {
            wallFragmentSky2.transform.position = new Vector3(0, lastSpawnY + 18, 0);
            currentWall = 1;
        }
        else
        {
            wallFragmentSky1.transform.position = new Vector3(0, lastSpawnY + 18, 0);
            currentWall = 0;
        }
        lastSpawnY += 18;
    }

    void SpawnSpace()
    {
        if (currentWall == 0)
        {
            wallFragmentSpace1.transform.position = new Vector3(0, lastSpawnY + 18, 0);
            currentWall = 1;
        }
        else
        {
            wallFragmentSpace2.transform.position = new Vector3(0, lastSpawnY + 18, 0);
            currentWall = 0;
        }
        lastSpawnY += 18;
    }
}
