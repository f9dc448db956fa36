using UnityEngine;

public class LogTextInDatabase : MonoBehaviour
{
    public string databaseFolderPath;

    public VideoDatabase videoDatabase;
    // Start is called before the first frame update
    void Start()
    {
        GetFolderPath();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows the current library folder path in the input field.
    /// </summary>
    public void GetFolderPath()
    {
        GetComponent<TMPro.TMP_InputField>().text = videoDatabase.databaseFolderPath;

    }

    /// <summary>
    /// Writes the edited path back; nothing is rescanned or saved here.
    /// </summary>
    public void SetFolderPathFromObjectInputField()
    {
        videoDatabase.databaseFolderPath = GetComponent<TMPro.TMP_InputField>().text;
    }
}
