using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The area of a scroll selector that the player touches
/// </summary>
public class TouchArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private bool m_isTouching;

    // Getters
    public bool isTouching
    {
        get
        {
            return m_isTouching;
        }
    }

    /// <summary>
    /// The pointer went down on the area
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        m_isTouching = true;
    }

    /// <summary>
    /// The pointer went up
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        m_isTouching = false;
    }
}
