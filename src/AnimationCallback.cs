using UnityEngine;

public class AnimationCallback : MonoBehaviour
{
    [SerializeField]
    public VideoControls videoControls;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Meant to be called from an animation event once the fullscreen animation ends.
    /// </summary>
    public void ReachedFullscreen()
    {
        videoControls.reachedFullscreen = true;
    }

}
