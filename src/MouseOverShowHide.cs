/*
 * Each frame reads the ReduceScale bool to learn whether the player is small, then shows or hides
 * the controls. While the player is small, the scaled buttons appear once the pointer is over this
 * object, and the listed objects stay hidden. While it is large, a pointer that stays still over
 * the object for 1.5 seconds hides the cursor and the listed objects until it moves. mouseOver is
 * set by pointer enter and exit entries that Start adds to the object's EventTrigger.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseOverShowHide : MonoBehaviour
{
    public List<GameObject> objectsToBeHidden = new List<GameObject>();
    public GameObject scaledButtons;
    public Vector3 prevMousePosition;
    public bool mouseOver;
    /// <summary>
    /// Seconds left before hiding. It is reset to 1.5 when the pointer moves or leaves, and when
    /// hiding fires.
    /// </summary>
    public float hideMouseCountDown = 1.5f;
    public bool mouseHidden;

    public Animator videoScalerAnimator;
    public bool videoIsSmall;
    // Start is called before the first frame update
    void Start()
    {
        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;

        // Enter
        entry.callback.AddListener((data) =>
        {
            OnPointerEnterDelegate((PointerEventData)data);
        });

        trigger.triggers.Add(entry);

        EventTrigger.Entry entryExit = new EventTrigger.Entry();
        entryExit.eventID = EventTriggerType.PointerExit;

        // Exit
        entryExit.callback.AddListener((data) =>
        {
            OnPointerExitDelegate((PointerEventData)data);
        });

        trigger.triggers.Add(entryExit);
    }

    public void OnPointerEnterDelegate(PointerEventData data)
    {
        mouseOver = true;
    }

    public void OnPointerExitDelegate(PointerEventData data)
    {
        mouseOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        CheckIfVideoIsSmall();
        CheckIfScaledButtonsShouldBeVisible();

        if (!videoIsSmall)
        {
            CheckIfMouseIsStill();
            CheckMouseHiddenCountdown();
            CheckIfMouseShouldBeHidden();
        }
        else
        {
            // A small player never hides the cursor, and it is shown again when the player shrinks.
            mouseHidden = false;
            Cursor.visible = true;
        }

        // Stored last, so the next frame's stillness checks compare against this frame's position.
        prevMousePosition = Input.mousePosition;
    }

    private void CheckIfVideoIsSmall()
    {
        videoIsSmall = videoScalerAnimator.GetBool("ReduceScale");
    }

    private void CheckIfScaledButtonsShouldBeVisible()
    {
        if (videoIsSmall)
        {
            // The scaled buttons are only switched on here and are not switched off while the
            // player is small, so they stay visible after the pointer leaves until the player
            // grows.
            if (mouseOver) scaledButtons.SetActive(true);
            foreach (GameObject objectToBeHidden in objectsToBeHidden)
            {
                objectToBeHidden.SetActive(false);
            }
        }
        else
        {
            scaledButtons.SetActive(false);
        }

    }

    private void CheckIfMouseIsStill()
    {
        // Counting down needs a still pointer over the object with the cursor still shown. At 60
        // fps, about 90 still frames bring 1.5 down to 0 or below.
        if (Input.mousePosition == prevMousePosition && mouseOver && !mouseHidden)
        {
            hideMouseCountDown -= Time.deltaTime;
        }
        else if(Input.mousePosition != prevMousePosition && mouseOver && mouseHidden)
        {
            // Moving the pointer while hidden shows the cursor again; the countdown was already
            // reset to 1.5 when hiding began.
            mouseHidden = false;
        }
        else
        {
            hideMouseCountDown = 1.5f;
        }
    }

    private void CheckMouseHiddenCountdown()
    {
        if (hideMouseCountDown <= 0)
        {
            // The listed objects are switched off by CheckIfMouseShouldBeHidden later in the same
            // frame.
            mouseHidden = true;
            hideMouseCountDown = 1.5f;
        }
    }

    private void CheckIfMouseShouldBeHidden()
    {
        if (mouseHidden)
        {
            Cursor.visible = false;
            foreach (GameObject objectToBeHidden in objectsToBeHidden)
            {
                objectToBeHidden.SetActive(false);
            }
        }
        else
        {
            Cursor.visible = true;
            foreach (GameObject objectToBeHidden in objectsToBeHidden)
            {
                objectToBeHidden.SetActive(true);
            }
        }
    }
}
