using System.Collections.Generic;
using System.IO;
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
    // Start is called before the first frame update
    void Start()
    {
        // Runs after JSONConfigFile.Start has set databaseFolderPath; a missing folder leaves the
        // library empty.
        if (!Directory.Exists(databaseFolderPath)) return;
        EnumerationOptions options = new EnumerationOptions { RecurseSubdirectories = true, MatchCasing = MatchCasing.CaseInsensitive };
        foreach (string path in Directory.GetFiles(databaseFolderPath, "*.mp4", options).OrderBy(path => path, System.StringComparer.Ordinal))
        {
            videos.Add(new Video(path));
        }
    }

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

    public Video(string path)
    {
        videoName = Path.GetFileNameWithoutExtension(path);
        videoPath = path;
        string thumbnail = Path.ChangeExtension(path, ".png");
        if (File.Exists(thumbnail)) thumbnailName = thumbnail;

        using (BinaryReader reader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            ReadBoxes(reader, reader.BaseStream.Length);
        }
    }

    /// <summary>
    /// Walks the MP4 boxes up to end: each a 32-bit big-endian size and a 4-letter type, with a 64-bit
    /// size after them when the size is 1, and running to end when it is 0.
    /// </summary>
    private void ReadBoxes(BinaryReader reader, long end)
    {
        while (reader.BaseStream.Position + 8 <= end)
        {
            long start = reader.BaseStream.Position;
            long size = (long)ReadNumber(reader, 4);
            string type = System.Text.Encoding.ASCII.GetString(reader.ReadBytes(4));
            if (size == 1) size = (long)ReadNumber(reader, 8);
            if (size == 0) size = end - start;

            if (type == "moov" || type == "trak") ReadBoxes(reader, start + size);
            else if (type == "mvhd") ReadMovieHeader(reader);
            else if (type == "tkhd") ReadTrackHeader(reader);
            reader.BaseStream.Position = start + size;
        }
    }

    private void ReadMovieHeader(BinaryReader reader)
    {
        // Version 1 keeps the times and the duration in 64 bits.
        int timeSize = reader.ReadByte() == 1 ? 8 : 4;
        reader.ReadBytes(3);
        mediaCreatedTime = ReadNumber(reader, timeSize);
        ReadNumber(reader, timeSize);
        ulong timescale = ReadNumber(reader, 4);
        ulong duration = ReadNumber(reader, timeSize);
        if (timescale > 0) videoLength = ((double)duration / timescale).ToString();
    }

    private void ReadTrackHeader(BinaryReader reader)
    {
        // Skips the flags, times, track id, reserved bytes, duration and the 52 bytes before the
        // width and height.
        int version = reader.ReadByte();
        reader.ReadBytes(3 + (version == 1 ? 32 : 20) + 52 + 4);
        // The height is 16.16 fixed point; an audio track's is 0 and is not taken.
        int height = (int)(ReadNumber(reader, 4) >> 16);
        if (height > 0) videoHeight = height;
    }

    private static ulong ReadNumber(BinaryReader reader, int byteCount)
    {
        ulong number = 0;
        foreach (byte b in reader.ReadBytes(byteCount))
        {
            number = number << 8 | b;
        }
        return number;
    }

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
