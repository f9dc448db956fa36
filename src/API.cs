/*
 * Sends a GET request to awsURL with fixed signing headers and, once the request finishes, parses
 * the JSON body into tokens. GetTokenFromAPI must be called from elsewhere, because Start and
 * Update do nothing.
 */
using UnityEngine;
using UnityEngine.Networking;

public class API : MonoBehaviour
{
    public string awsURL;
    public PatreonToken tokens;
    // Start is called before the first frame update
    void Start()
    {
    }


    public void GetTokenFromAPI()
    {

        UnityWebRequest uwr = new UnityWebRequest(awsURL, "GET");
        
        uwr.SetRequestHeader("Authorization", "AWS4-HMAC-SHA256 Credential=YOUR_ACCESS_KEY_ID/20210601/us-east-2/execute-api/aws4_request, SignedHeaders=content-type;host;x-amz-content-sha256;x-amz-date, Signature=YOUR_REQUEST_SIGNATURE");
        uwr.SetRequestHeader("X-Amz-Content-Sha256", "beaead3198f7da1e70d03ab969765e0821b24fc913697e929e726aeaebf0eba3");
        uwr.SetRequestHeader("X-Amz-Date", "20210601T141722Z");

        uwr.downloadHandler = new DownloadHandlerBuffer();
        // The completion callback runs after this method returns, so tokens still holds its old
        // value when the call ends. The request is disposed on success and on failure.
        uwr.SendWebRequest().completed += (AsyncOperation pOperation) =>
        {
            // A failed request keeps the previous tokens.
            if (uwr.result == UnityWebRequest.Result.Success) tokens = JsonUtility.FromJson<PatreonToken>(uwr.downloadHandler.text);
            uwr.Dispose();
        };
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

/// <summary>
/// JsonUtility matches JSON keys to these field names, and every value, expires_in included, is
/// read as a string.
/// </summary>
[System.Serializable]
public class PatreonToken
{
    public string access_token;
    public string expires_in;
    public string token_type;
    public string scope;
    public string refresh_token;
    public string version;
}
