using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The video a tile stands for; clicking the tile plays it.
/// </summary>
public class VideoLocation : MonoBehaviour
{
    public TMPro.TextMeshProUGUI videoTitle;
    public TMPro.TextMeshProUGUI videoLength;
    public string videoFileName;
    public bool isURL;
    // Start is called before the first frame update
    void Start()
    {
        // Tiles are spawned at runtime, so the player is found above the tile rather than wired.
        PlayVideo playVideo = GetComponentInParent<PlayVideo>();
        GetComponent<Button>().onClick.AddListener(() => playVideo.PlayVideoFile(videoFileName, isURL));
    }
}
