using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LoadThumbnail : MonoBehaviour
{

    public string customTextureFilename = "Image2.png";

    UnityWebRequest uwr;

    void Awake()
    {
        
    }

    public static string GetFileLocation(string relativePath)
    {
        return "file://"+System.IO.Path.Combine(Application.streamingAssetsPath, relativePath);
    }

    public void ChangeImage()
    {
        StartCoroutine(ChangeImageCo());
    }

    private IEnumerator ChangeImageCo()
    {
        if (customTextureFilename != null && customTextureFilename != "")
        {
            // The using block disposes the request after the texture is read. A protocol or
            // connection error is only logged, and the current texture stays.
            using (uwr = UnityWebRequestTexture.GetTexture(GetFileLocation(customTextureFilename)))
            {
                yield return uwr.SendWebRequest();

                if (uwr.result == UnityWebRequest.Result.ProtocolError || uwr.result == UnityWebRequest.Result.ConnectionError)
                {
                    Debug.Log(uwr.error);
                }
                else
                {
                    gameObject.GetComponent<RawImage>().texture = DownloadHandlerTexture.GetContent(uwr);
                }
            }
        }
    }
}
