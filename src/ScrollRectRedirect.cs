using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Passes scroll and drag from a child on to the enclosing ScrollRects so nested content still
/// scrolls.
/// </summary>
public class ScrollRectRedirect : MonoBehaviour
{
    public GameObject curSelectedObject;
    public List<ScrollRect> scrollRects = new List<ScrollRect>();
    // Start is called before the first frame update
    void Start()
    {
        // Lists every ScrollRect among the parents, nearest first.
        scrollRects = GetComponentsInParent<ScrollRect>().ToList();
        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry scrollEntry = new EventTrigger.Entry();
        scrollEntry.eventID = EventTriggerType.Scroll;

        scrollEntry.callback.AddListener( (data) => { OnScrollDelegate((PointerEventData) data); } );

        trigger.triggers.Add(scrollEntry);
        EventTrigger.Entry dragStart = new EventTrigger.Entry();
        dragStart.eventID = EventTriggerType.InitializePotentialDrag;

        dragStart.callback.AddListener((data) =>
        {
            OnBeginDragDelegate((PointerEventData)data);
        });

        trigger.triggers.Add(dragStart);
    }

    // Update is called once per frame
    void Update()
    {
        curSelectedObject = EventSystem.current.currentSelectedGameObject;
    }

    void OnScrollDelegate(PointerEventData eventData)
    {
        // Re-read here because the hierarchy can change after Start.
        scrollRects = GetComponentsInParent<ScrollRect>().ToList();
        // The last entry is the outermost ScrollRect, which receives the wheel scroll.
        ScrollRect scrollRect = scrollRects[scrollRects.Count - 1];
        EventSystem.current.SetSelectedGameObject(scrollRect.gameObject);
        scrollRect.OnScroll(eventData);
    }

    void OnBeginDragDelegate(PointerEventData eventData)
    {
        // Every enclosing ScrollRect is prepared for a drag, but only the outermost begins one.
        foreach (ScrollRect scrollRect in scrollRects)
        {
            // pointerDrag is set per rect so later drag events go to a ScrollRect instead of this
            // object; it ends on the outermost, the only one that gets the drag and end-drag events.
            eventData.pointerDrag = scrollRect.gameObject;
            EventSystem.current.SetSelectedGameObject(scrollRect.gameObject);
            scrollRect.OnInitializePotentialDrag(eventData);
            if (scrollRect == scrollRects[scrollRects.Count - 1]) scrollRect.OnBeginDrag(eventData);
        }
    }
}
