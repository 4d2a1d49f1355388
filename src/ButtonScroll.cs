using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scroll button used to work with scroll rect
/// </summary>
[RequireComponent(typeof(Image))]
public class ButtonScroll : Button
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        // Do nothing, use OnPointerExit instead        
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // Do nothing, use OnPointerExit instead
    }

    /// <summary>
    /// Clicks fire on pointer exit, and only when no drag is in progress, so scrolling the list
    /// does not trigger the button.
    /// </summary>
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (this.interactable)
        {
            base.OnPointerExit(eventData);
            if (!eventData.dragging)
                base.OnPointerClick(eventData);
        }
    }
}
