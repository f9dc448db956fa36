/*
 * Toggles the window between full screen and windowed when this object is clicked or the
 * EscFullscreen axis is pressed. The Animator's ReduceScale bool holds the current state, where
 * true means the small windowed player. Going full screen stores the current window size in
 * GlobalProperties, and leaving restores that size from there. Each toggle clears
 * VideoControls.reachedFullscreen, and Escape only works again after
 * AnimationCallback.ReachedFullscreen sets it back to true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Fullscreen : MonoBehaviour
{

    private GlobalProperties globalProperties;
    private Animator animator;
    public int windowedHeight = 1440;
    public int windowedWidth = 2560;

    public VideoControls videoControls;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponentInParent<Animator>();
        globalProperties = GameObject.FindGameObjectWithTag("GlobalProperties").GetComponent<GlobalProperties>();

        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;

        // The listener is added at runtime, so the object needs an EventTrigger component; without
        // one, trigger is null and Start throws.
        entry.callback.AddListener((data) =>
        {
            OnPointerDownDelegate((PointerEventData)data);
        });

        trigger.triggers.Add(entry);
    }

    public void OnPointerDownDelegate(PointerEventData data)
    {
        // Passing the current state means a click always flips it: a small player goes full
        // screen, and a full-screen one shrinks.
        ToggleFullscreen(animator.GetBool("ReduceScale"));
    }

    // Update is called once per frame
    void Update()
    {
        GetInput();
    }

    private void ToggleFullscreen(bool isSmall)
    {
        if (isSmall)
        {
            
            videoControls.reachedFullscreen = false;
            animator.SetBool("ReduceScale", false);

            // The screen size is read before the mode changes, so the windowed size is what gets
            // saved; for example, 1280 x 720 is kept for the way back.
            windowedHeight = Screen.height;
            windowedWidth = Screen.width;
            globalProperties.SetWindowedResolution(windowedWidth, windowedHeight);

            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);

            Debug.Log(Screen.currentResolution);
            Debug.Log(windowedWidth.ToString() + " x " + windowedHeight.ToString());
        }
        else
        {
            videoControls.reachedFullscreen = false;
            Vector2 globalResolution = globalProperties.GetWindowedResolution();
            Screen.SetResolution((int)globalResolution.x, (int)globalResolution.y, false);
            animator.SetBool("ReduceScale", true);
            Screen.fullScreen = false;

            Debug.Log(globalResolution.x.ToString() + " x " + globalResolution.y.ToString());
        }
    }

    public void GetInput()
    {
        // Escape only acts while the player is full screen (ReduceScale false) and after the grow
        // animation has reported finishing, so a press during the animation is ignored.
        if (Input.GetAxis("EscFullscreen") > 0 && !animator.GetBool("ReduceScale") && videoControls.reachedFullscreen)
        {
            ToggleFullscreen(animator.GetBool("ReduceScale"));
            videoControls.reachedFullscreen = false;
        }
    }

}
