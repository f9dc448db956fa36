/*
 * Points a VideoPlayer at a local file or a URL, starts preparing it, and switches on the player's
 * UI objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayVideo : MonoBehaviour
{
    public UnityEngine.Video.VideoPlayer videoPlayer;
    public List<GameObject> videoPlayerComponentsToActivate = new List<GameObject>();
    void Awake()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayVideoFile(string fileName, bool isURL)
    {
        string url;
        if (!isURL)
        {
            url = "file://" + fileName;
        }
        else
        {
            url = fileName;
        }
        videoPlayer.url = url;
        // Prepare only loads the clip, and this method does not start playback.
        videoPlayer.Prepare();

        
        foreach (GameObject videoPlayerComponent in videoPlayerComponentsToActivate)
        {
            videoPlayerComponent.SetActive(true);
        }
    }
}
