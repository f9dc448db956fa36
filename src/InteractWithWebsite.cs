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
            // Runs even when the request failed, overwriting the file with whatever text came
            // back.
            System.IO.File.WriteAllText(Application.streamingAssetsPath + "/dfsite.html", uwr.downloadHandler.text);
            Debug.Log(uwr.downloadHandler.text);
        };
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
