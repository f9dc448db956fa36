using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Holds the library folder, the configured pages, the videos found in the folder and the player
/// that shows them.
/// </summary>
public class VideoDatabase : MonoBehaviour
{
    public string databaseFolderPath;
    public List<VideoNav> videoNavs = new List<VideoNav>();
    public List<Video> videos = new List<Video>();
    public List<string> tags = new List<string>();
    public UnityEngine.Video.VideoPlayer videoPlayer;
    public List<GameObject> videoPlayerComponents = new List<GameObject>();

    /// <summary>
    /// Fills tags with the distinct lower-case words of the video names.
    /// </summary>
    public void GenerateTagList()
    {
        tags = videos.SelectMany(video => Regex.Matches(video.videoName.ToLower(), @"\w+")).Select(match => match.Value).Distinct().ToList();
    }
}

public class Video
{
    public string videoName;
    public string videoPath;
    public bool isURL;
    public string thumbnailName;
    public int videoHeight;
    public string videoLength;
    public ulong mediaCreatedTime;
    public List<GameObject> spawnedTiles = new List<GameObject>();

    /// <summary>
    /// The media-created time is in seconds since 1904-01-01 UTC, as MP4 files keep it.
    /// </summary>
    public System.DateTime DateTimeConversion()
    {
        return new System.DateTime(1904, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(mediaCreatedTime);
    }
}

[System.Serializable]
public class VideoNav
{
    public Sprite navigatorImage;
    public Sprite navigatorHeaterImage;
    public List<VideoList> videoLists = new List<VideoList>();
}

/// <summary>
/// A list on a page: a video is shown when its name holds all the And tags or any Or tag, and none of
/// the Not tags.
/// </summary>
[System.Serializable]
public class VideoList
{
    public string videoListName;
    public List<string> mustContainAllTags = new List<string>();
    public List<string> canContainTags = new List<string>();
    public List<string> excludeWithTags = new List<string>();
}
