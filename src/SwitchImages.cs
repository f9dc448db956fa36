/*
 * Swaps this object's Image between two sprites and records which one is shown in isImage1.
 * ToggleImages flips between them, and SetImage picks one directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchImages : MonoBehaviour
{
    public Sprite image1;
    public Sprite image2;
    /// <summary>
    /// isImage1 is not synced with the Image at start, so the first toggle shows image2 whatever
    /// sprite was set before.
    /// </summary>
    public bool isImage1 = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ToggleImages()
    {
        Image currentImage = GetComponent<Image>();
        if (isImage1)
        {
            currentImage.sprite = image2;
            isImage1 = !isImage1;
            return;
        }
        else
        {
            currentImage.sprite = image1;
            isImage1 = !isImage1;
        }
    }

    /// <summary>
    /// Exactly 1 selects image1; any other value, such as 0 or 2, selects image2.
    /// </summary>
    public void SetImage(float imageNumber)
    {
        if (imageNumber == 1)
        {
            GetComponent<Image>().sprite = image1;
            isImage1 = true;
        }
        else
        {
            GetComponent<Image>().sprite = image2;
            isImage1 = false;
        }
    }
}
