/*
 * On Start, reads the first 64 bytes of the first video in the sibling VideoDatabase and logs them
 * as characters, leaving out zero bytes. It throws if the video list is empty or the file cannot
 * be opened.
 */
using UnityEngine;

public class MediaCreatedDate : MonoBehaviour
{
    public VideoDatabase videoDatabase;
    // Start is called before the first frame update
    void Start()
    {
        videoDatabase = GetComponent<VideoDatabase>();

        System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(new System.IO.FileStream(videoDatabase.videos[0].videoPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite));
       
        binaryReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
        // ReadBytes returns fewer bytes when the file is shorter than 64.
        byte[] buffer = binaryReader.ReadBytes(64);
        binaryReader.Close();

        // BitConverter writes the bytes as hex pairs joined by dashes, for example 0x66 0x00
        // becomes "66-00". ConvertToString splits that string and parses each pair back, so 66
        // becomes 102, the character f.
        ConvertToString(System.BitConverter.ToString(buffer));
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void ConvertToString(string hex)
    {
        System.Text.StringBuilder printableText = new System.Text.StringBuilder();
        foreach(string s in hex.Split('-'))
        {
            int num = System.Convert.ToInt32(s, 16);

            string character = char.ConvertFromUtf32(num);

            if (num != 0)
            {
                printableText.Append(character);
            }
        }

        Debug.Log(printableText.ToString());
    }
}
