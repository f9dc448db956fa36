using UnityEngine;

/// <summary>
/// State shared by the player's controls; reachedFullscreen is set once the fullscreen animation has
/// ended.
/// </summary>
public class VideoControls : MonoBehaviour
{
    public bool reachedFullscreen;
}
