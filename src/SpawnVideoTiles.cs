/*
 * Builds the tile grid for a video list. Each SpawnVideos call destroys the tiles it made before,
 * picks the videos to show, sorts them newest first when asked, and creates one tile per video
 * under videoParent. When the spawner sits inside a navigator, its VideoList's tag lists decide
 * which database videos appear; otherwise the passed list is used as it is. Start runs the first
 * spawn, and SwitchMainWindows and SearchVideos call SpawnVideos again later.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class SpawnVideoTiles : MonoBehaviour
{
    public VideoDatabase videoDatabase;
    public GameObject videoTilePrefab;
    public Transform videoParent;

    public List<GameObject> spawnedVideoTiles = new List<GameObject>();
    void Awake()
    {
       
    }
    
    void OnEnable()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        videoDatabase = GameObject.FindGameObjectWithTag("VideoDatabase").GetComponent<VideoDatabase>();
        SpawnVideos(videoDatabase.videos, true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SpawnVideos(List<Video> videos, bool sortDecending)
    {
        List<Video> filteredVideosToSpawn = new List<Video>();

        DestroyCurrentVideoTiles();

        List<string> mustContainAllTerms = new List<string>();
        List<string> orContainTerms = new List<string>();
        List<string> mustNotContainTerms = new List<string>();

        // Inside a navigator, a VideoListManager parent is also needed, because its listIndex
        // picks the VideoList.
        if (GetComponentInParent<NavigatorProperties>() != null)
        {
            int navIndex = GetComponentInParent<NavigatorProperties>().navigatorIndex;
            int listIndex = GetComponentInParent<VideoListManager>().listIndex;

            mustContainAllTerms = videoDatabase.videoNavs[navIndex].videoLists[listIndex].mustContainAllTags;
            mustNotContainTerms = videoDatabase.videoNavs[navIndex].videoLists[listIndex].excludeWithTags;
            orContainTerms = videoDatabase.videoNavs[navIndex].videoLists[listIndex].canContainTags;
        }

        // When any tag list is non-empty, filtering runs over the whole database rather than the
        // passed list, so a list passed in by a search is not used here.
        if (mustContainAllTerms.Count > 0 || mustNotContainTerms.Count > 0 || orContainTerms.Count > 0)
        {
            foreach (Video video in videoDatabase.videos)
            {

                // A video is kept when no exclude term is in its name and either some optional
                // term is or all required terms are. Each check is a case-insensitive substring
                // test on videoName.
                bool containsWithinOr = false;
                bool containsWithinAnd = true;
                bool containsWithinNot = false;

                foreach (string orContainTerm in orContainTerms)
                {
                    if (video.videoName.ToLower().Contains(orContainTerm.ToLower()))
                    {
                        containsWithinOr = true;
                    }
                }

                if (mustContainAllTerms.Count > 0)
                {
                    foreach (string mustContainTerm in mustContainAllTerms)
                    {
                        if (!video.videoName.ToLower().Contains(mustContainTerm.ToLower()))
                        {
                            containsWithinAnd = false;
                            break;
                        }
                    }
                }
                else
                {
                    // An empty required list counts as no match, so with only optional terms a
                    // video must hit one of them. For example, with required empty, optional
                    // ["cat"] and exclude ["draft"], "Cat Draft" is dropped, "Cat Walk" is kept
                    // and "Dog" is dropped.
                    containsWithinAnd = false;
                }


                foreach (string mustNotContainTerm in mustNotContainTerms)
                {
                    if (video.videoName.ToLower().Contains(mustNotContainTerm.ToLower()))
                    {
                        containsWithinNot = true;
                    }
                }

                if (containsWithinNot == false)
                {
                    if (containsWithinOr || containsWithinAnd)
                    {
                        filteredVideosToSpawn.Add(video);
                    }
                }  
            }
        }
        else
        {
            // The caller's list is used directly here. The sort below builds a new list, so the
            // caller's list is never reordered.
            filteredVideosToSpawn = videos;
        }

        if (sortDecending)
        {
            // Orders newest first by the value DateTimeConversion returns.
            filteredVideosToSpawn = filteredVideosToSpawn.OrderByDescending(e => e.DateTimeConversion()).ToList();
        }
        
        videoDatabase.GenerateTagList();

        

        foreach (Video video in filteredVideosToSpawn)
        {
            GameObject videoTile = Instantiate(videoTilePrefab, videoParent);
            videoTile.GetComponentInChildren<LoadThumbnail>().customTextureFilename = video.thumbnailName;
            // Each thumbnail loads in a coroutine, so a tile can appear before its image.
            videoTile.GetComponentInChildren<LoadThumbnail>().ChangeImage();
            videoTile.GetComponent<VideoLocation>().videoTitle.text = video.videoName;
            if (video.videoLength != null) videoTile.GetComponent<VideoLocation>().videoLength.text = video.videoLength.ToString();
            videoTile.GetComponent<VideoLocation>().videoFileName = video.videoPath;
            videoTile.GetComponent<VideoLocation>().isURL = video.isURL;
            // The video keeps a reference to each of its tiles until they are destroyed.
            video.spawnedTiles.Add(videoTile);
            spawnedVideoTiles.Add(videoTile);
        }
    }

    private void DestroyCurrentVideoTiles()
    {
        foreach (GameObject videoTile in spawnedVideoTiles)
        {
            Destroy(videoTile);
            // Removes the tile from every video's spawnedTiles so no video keeps a destroyed tile;
            // Unity performs the Destroy itself at the end of the frame.
            foreach (Video video in videoDatabase.videos) video.spawnedTiles.Remove(videoTile);
        }

        spawnedVideoTiles.Clear();
    }
}
