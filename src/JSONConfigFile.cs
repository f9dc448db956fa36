/*
 * Keeps the sibling VideoDatabase's root folder path and navigator list in a JSON file under
 * StreamingAssets. On Start it loads the file if it exists; otherwise it writes one from the
 * database's current values, so the first run creates the file from whatever values the database
 * already holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class JSONConfigFile : MonoBehaviour
{
    VideoDatabase videoDatabase;
    public string configFileName = "DFPlayerConfig.json";
    // Start is called before the first frame update
    void Start()
    {
        videoDatabase = GetComponent<VideoDatabase>();


        if (System.IO.File.Exists(Application.streamingAssetsPath + "/" + configFileName))
        {
            ReadInConfigFile();
        }
        else
        {
            WriteConfigFile();
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ReadInConfigFile()
    {
        // The loaded list replaces videoNavs outright, so scripts that read videoNavs in their own
        // Start see the file's contents only if this Start ran first.
        ConfigFileOutput configFileOutput = JsonUtility.FromJson<ConfigFileOutput>(System.IO.File.ReadAllText(Application.streamingAssetsPath + "/" + configFileName));
        videoDatabase.databaseFolderPath = configFileOutput.rootFolderPath;
        videoDatabase.videoNavs = configFileOutput.videoNavs;
    }

    public void WriteConfigFile()
    {
        string configOutput = JsonUtility.ToJson(new ConfigFileOutput (videoDatabase.databaseFolderPath, videoDatabase.videoNavs));

        string filePath = Application.streamingAssetsPath + "/" + configFileName;

        // An existing file is deleted and then rewritten with the full current state; nothing is
        // merged.
        if (System.IO.File.Exists(filePath))
        {
            System.IO.File.Delete(filePath);
        }

        System.IO.File.WriteAllText(filePath, configOutput);
    }
}

/// <summary>
/// Field names become the JSON keys, so renaming a field makes existing files load without that
/// value.
/// </summary>
[System.Serializable]
internal class ConfigFileOutput
{
    public string rootFolderPath;
    public List<VideoNav> videoNavs = new List<VideoNav>();

    public ConfigFileOutput(string directoryPath, List<VideoNav> videoNavigators)
    {
        rootFolderPath = directoryPath;
        videoNavs = videoNavigators;
    }
}
