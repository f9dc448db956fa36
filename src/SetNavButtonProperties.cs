using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers this button with the parent NavButtonManager so clicking it marks it active.
/// </summary>
public class SetNavButtonProperties : MonoBehaviour
{
    private Button button;
    private NavButtonManager buttonManager;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a NavButtonManager on a parent, or the click callback has nothing to call.
        buttonManager = GetComponentInParent<NavButtonManager>();
        button = GetComponent<Button>();
        
        button.onClick.AddListener(() => buttonManager.SetAsActiveButton(button));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
