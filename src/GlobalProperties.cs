using UnityEngine;

/// <summary>
/// Keeps the last windowed resolution so it can be restored after leaving fullscreen.
/// </summary>
public class GlobalProperties : MonoBehaviour
{
    public int windowWidth;
    public int windowHeight;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetWindowedResolution(int width, int height)
    {
        windowWidth = width;
        windowHeight = height;
    }

    /// <summary>
    /// Returns 0 x 0 if nothing has been saved yet.
    /// </summary>
    public Vector2 GetWindowedResolution()
    {
        return new Vector2(windowWidth, windowHeight);
    }
}
