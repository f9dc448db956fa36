/*
 * At Start, finds the VideoDatabase by tag, shows headerImage, and creates one list object for
 * each VideoList of the navigator at navigatorIndex. Each list object gets its name, its position
 * as listIndex, and the database's video player and player components for its PlayVideo.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavigatorProperties : MonoBehaviour
{
    public GameObject videoListContainer;
    public GameObject videoListPrefab;
    public Sprite headerImage;
    public int navigatorIndex;
    public Image headerContainer;
    private VideoDatabase videoDatabase;
    // Start is called before the first frame update
    void Start()
    {  
        // NavigatorManager sets navigatorIndex and headerImage right after instantiating this
        // object and before this Start runs, so both are set here.
        videoDatabase = GameObject.FindGameObjectWithTag("VideoDatabase").GetComponent<VideoDatabase>();

        headerContainer.sprite = headerImage;

        int i = 0;
        foreach (VideoList videoList in videoDatabase.videoNavs[navigatorIndex].videoLists)
        {
            GameObject videoListObject = Instantiate(videoListPrefab, videoListContainer.transform);
            videoListObject.GetComponent<VideoListManager>().headingText.text = videoList.videoListName;
            // SpawnVideoTiles reads listIndex to find this list's tag filters through
            // videoLists[listIndex].
            videoListObject.GetComponent<VideoListManager>().listIndex = i;
            videoListObject.GetComponentInChildren<PlayVideo>().videoPlayer = videoDatabase.videoPlayer;
            videoListObject.GetComponentInChildren<PlayVideo>().videoPlayerComponentsToActivate = videoDatabase.videoPlayerComponents;
            i++;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
