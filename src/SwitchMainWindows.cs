using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows one main window at a time and refreshes its video tiles.
/// </summary>
public class SwitchMainWindows : MonoBehaviour
{
    public List<GameObject> mainWindows = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        // Index 1 is the window shown at startup, so at least two windows must be listed.
        SwitchWindow(1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void SwitchWindow(int windowIndex)
    {
        foreach (GameObject window in mainWindows)
        {
            window.SetActive(false);
        }
        mainWindows[windowIndex].SetActive(true);

        // Tiles are rebuilt on every switch so a page reflects changes in the database.
        // A spawner whose Start has not run yet has no database; its Start spawns the tiles.
        foreach (SpawnVideoTiles videoSpawner in mainWindows[windowIndex].GetComponentsInChildren<SpawnVideoTiles>().ToList())
        {
            if (videoSpawner.videoDatabase != null) videoSpawner.SpawnVideos(videoSpawner.videoDatabase.videos, true);
        }
    }
}
