using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Horizontal scroll selector that snaps the item nearest the screen centre. Every child of
/// m_scroll.content must carry a T.
/// </summary>
public class GenericScrollSelector<T> : MonoBehaviour where T : MonoBehaviour
{
    [SerializeField]
    protected ScrollRect m_scroll;
    RectTransform m_content;
    [SerializeField]
    protected GridLayoutGroup m_grid;
    [SerializeField]
    protected TouchArea m_touchArea;

    protected T[] m_items;

    bool m_handleCenter;

    [SerializeField]
    protected float m_minVelocity = 1f;

    protected T m_currentSelection;

    // Getters
    public T currentSelection
    {
        get
        {
            return m_currentSelection;
        }
    }

    /// <summary>
    /// Awake method. This is the place where this class will fill the m_items array
    /// </summary>
    protected virtual void Awake()
    {
        m_content = m_scroll.content;
        // Items are gathered once in Awake, so children added later are not tracked.
        m_items = new T[m_content.transform.childCount];

        for (int i = 0; i < m_content.transform.childCount; i++)
        {
            m_items[i] = m_content.transform.GetChild(i).GetComponent<T>();
        }

        // Content width is count * (cell + spacing). Example: 5 cells of 200 with 20 spacing give
        // 1100. The content is then shifted right by half that width.
        float originalWidth = m_items.Length * (m_grid.cellSize.x + m_grid.spacing.x);
        m_content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, originalWidth);
        m_content.transform.position = new Vector3(m_content.transform.position.x + originalWidth / 2, m_content.transform.position.y, 0);
        m_currentSelection = m_items[0];
    }

    private void OnEnable()
    {
        Debug.Log("ON ENABLE");
        // Re-sends the current selection on every enable so subclasses can refresh.
        OnSelectionChange(m_currentSelection);
    }

    /// <summary>
    /// Update method, track the scroll velocity to check if we need to center the selector
    /// </summary>
    protected virtual void Update()
    {
        // Centring is armed once x velocity goes over 0.1. It stays armed until the snap.
        if (!m_handleCenter) //IF WE NEED TO KNOW THE VELOCITY
        {
            m_handleCenter = Mathf.Abs(m_scroll.velocity.x) > 0.1f; //WE ARE GONNA WAIT FOR THEM TO MOVE AND SO THEN SAVE THAT INFORMATION. ONCE WE HAVE THE VELOCITY, WE ARE GONNA HANDLECENTER IS TRUE AND AFTER THIS WE HAVE THE INFORMATION WE NEED.
        }

        // The snap waits for the finger to lift and the velocity to fall to m_minVelocity.
        if (!m_touchArea.isTouching && m_handleCenter)//Y A NOT TOUCHING 
        {
            if (Mathf.Abs(m_scroll.velocity.x) <= m_minVelocity)
            {
                m_scroll.velocity = Vector2.zero;
                GetToClosesPoint();
                m_handleCenter = false;
            }
        }
    }

    /// <summary>
    /// This method need to be override because we need to decide how to focus the selected item
    /// </summary>
    protected virtual void GetToClosesPoint()
    {
        //BASICALLY, WE ARE GONNA FOCUS TO EXACTLY THE CENTER.
        int index = -1;
        float minDistance = float.MaxValue;
        for (int i = 0; i < m_items.Length; i++)
        {
            // Only items whose screen x lies in (0, Screen.width] are candidates.
            if(m_items[i].transform.position.x > 0)
            {
                if(m_items[i].transform.position.x <= Screen.width)
                {
                    // Screen.width / 2 is integer division here. Example: a width of 1081 gives a
                    // centre of 540.
                    if(Mathf.Abs(Mathf.Abs(m_items[i].transform.position.x) - Screen.width /2) < minDistance)
                    {
                        index = i;
                        minDistance = Mathf.Abs(Mathf.Abs(m_items[i].transform.position.x) - Screen.width / 2);
                    }
                }
            }
        }

        // With no item on screen, no snap happens.
        if (index != -1)
        {
            Focus(index);
        }
    }

    /// <summary>
    /// This method need to be overrid
    /// </summary>
    /// <param name="index"></param>
    protected virtual void Focus(int index)
    {
        float newContentX = 0;
        // Moves the content by the item's offset from the centre. Example: an item at 700 on a
        // 1080-wide screen moves the content 160 to the left.
        newContentX = m_content.transform.position.x - (Mathf.Abs(m_items[index].transform.position.x) - Screen.width / 2);
        LeanTween.moveX(m_content.gameObject, newContentX, 0.2f);

        // Called before m_currentSelection is updated, so an override still sees the previous
        // selection there.
        OnSelectionChange(m_items[index]);
        m_currentSelection = m_items[index];
    }

    protected virtual void OnSelectionChange(T item)
    {

    }

}
