/*
 * At Start, creates one navigator page and one nav button for each VideoNav in the database. Each
 * page is appended to SwitchMainWindows' list after the windows already there. Each button
 * switches to its page by window index: with 3 existing windows, the first navigator gets
 * navigatorIndex 0 and window index 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NavigatorManager : MonoBehaviour
{

    public GameObject navigatorContainer;
    public GameObject navigatorButtonContainer;
    public GameObject navigatorPrefab;
    public GameObject navigatorButtonPrefab;
    public List<GameObject> spawnedNavigators = new List<GameObject>();


    public VideoDatabase videoDatabase;

    public SwitchMainWindows mainWindowManager;
    // Start is called before the first frame update
    void Start()
    {
        int startIndex = mainWindowManager.mainWindows.Count;
        int i = mainWindowManager.mainWindows.Count;
        foreach (VideoNav videoNav in videoDatabase.videoNavs)
        {
            GameObject navigator = Instantiate(navigatorPrefab, navigatorContainer.transform);
            GameObject navigatorButton = Instantiate(navigatorButtonPrefab, navigatorButtonContainer.transform);

            // childCount - 2 is the child that was last before this button was spawned, and moving
            // it to the end keeps it after every navigator button.
            navigatorButtonContainer.transform.GetChild(navigatorButtonContainer.transform.childCount - 2).SetAsLastSibling();
            NavigatorProperties navigatorProperties = navigator.GetComponent<NavigatorProperties>();

            navigatorProperties.navigatorIndex = i - startIndex;
            navigatorProperties.headerImage = videoNav.navigatorHeaterImage;
            // Index 1 is the second Image in the prefab's hierarchy order, so the prefab needs at
            // least two Images or this throws.
            navigatorButton.GetComponentsInChildren<Image>()[1].sprite = videoNav.navigatorImage;
            // The lambda captures this iteration's navigatorProperties, so each button keeps its
            // own index.
            navigatorButton.GetComponent<Button>().onClick.AddListener(() => mainWindowManager.SwitchWindow(navigatorProperties.navigatorIndex + startIndex));
            mainWindowManager.mainWindows.Add(navigator);
            i++;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
