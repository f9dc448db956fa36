using System.Collections.Generic;
using UnityEngine;

public class CloseVideoPlayer : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> videoPlayerComponentsToClose = new List<GameObject>();

    public VideoDatabase videoDatabase;
    public Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only hides the listed objects; playback is not stopped here.
    /// </summary>
    public void CloseVideoPlayerAndPause()
    {
        foreach (GameObject videoPlayerComponent in videoPlayerComponentsToClose)
        {
            videoPlayerComponent.SetActive(false);
        }
        
    }
}
