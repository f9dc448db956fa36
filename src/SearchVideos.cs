/*
 * Filters the database's videos by the typed search text and passes the matches to
 * SpawnVideoTiles.SpawnVideos with sorting turned on.
 */
using System.Collections.Generic;
using UnityEngine;

public class SearchVideos : MonoBehaviour
{
    public VideoDatabase videoDatabase;
    public SpawnVideoTiles spawnVideo;
    public string videoSearchTerms;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetSearchTerms(TMPro.TMP_InputField inputField)
    {
         videoSearchTerms = inputField.text;

        List<Video> searchResultVideos = new List<Video>();

        foreach (Video video in videoDatabase.videos)
        {
            // A video matches when its name contains the term, ignoring case, or else when the
            // term is a resolution keyword equal to the video's height. An empty search matches
            // every name.
            if (video.videoName.ToLower().Contains(videoSearchTerms.ToLower()))
            {
                searchResultVideos.Add(video);
            }
            else if(video.videoHeight == ConvertToResolution(videoSearchTerms))
            {
                searchResultVideos.Add(video);
            }
        }

        spawnVideo.SpawnVideos(searchResultVideos, true);
    }

    /// <summary>
    /// Only the exact strings 4K, 1080p and 720p map to heights; for example, "1080p" gives 1080.
    /// Any other term gives -1, which matches only a video whose height is -1.
    /// </summary>
    public float ConvertToResolution(string searchTerm)
    {
        if (searchTerm == "4K")
        {
            return 2160;
        }
        else if (searchTerm == "1080p")
        {
            return 1080;
        }
        else if (searchTerm == "720p")
        {
            return 720;
        }
        else
        {
            return -1;
        }
    }

    public void SearchVideosForTerms()
    {

    }
}
