using UnityEngine;
using UnityEngine.Networking;

public class InteractWithWebsite : MonoBehaviour
{
    public string dfURL;
    // Start is called before the first frame update
    void Start()
    {
        GetInfoFromWebsite();
    }

    /// <summary>
    /// Fetches dfURL and writes the raw body to dfsite.html under streaming assets.
    /// </summary>
    public void GetInfoFromWebsite()
    {
        UnityWebRequest uwr = new UnityWebRequest(dfURL, "GET");
        uwr.downloadHandler = new DownloadHandlerBuffer();
        uwr.SendWebRequest().completed += (AsyncOperation pOperation) =>
        {
            // A failed request keeps the saved page.
            if (uwr.result == UnityWebRequest.Result.Success) System.IO.File.WriteAllText(Application.streamingAssetsPath + "/dfsite.html", uwr.downloadHandler.text);
            Debug.Log(uwr.downloadHandler.text);
            uwr.Dispose();
        };
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
