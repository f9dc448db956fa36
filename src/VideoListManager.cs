using UnityEngine;

/// <summary>
/// A list on a navigator page: its heading, and which of the page's VideoLists it shows.
/// </summary>
public class VideoListManager : MonoBehaviour
{
    public TMPro.TextMeshProUGUI headingText;
    public int listIndex;
}
