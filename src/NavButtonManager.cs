using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NavButtonManager : MonoBehaviour
{
    public List<Button> buttons = new List<Button>();
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Disables the clicked button and enables the rest, marking it as the current page.
    /// </summary>
    public void SetAsActiveButton(Button activeButton)
    {
        buttons.Clear();
        // Re-reads the children each time so buttons added at runtime are included.
        buttons = GetComponentsInChildren<Button>().ToList();
        foreach (var button in buttons)
        {
            button.interactable = true;
        }
        
        activeButton.interactable = false;
    }
}
