using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same snap as GenericScrollSelector, but over plain RectTransforms and without selection
/// tracking.
/// </summary>
public class ScrollSelection : MonoBehaviour
{
    [SerializeField]
    ScrollRect m_scroll; //Recordemos que es el componente que nos permite encuadrar los componentes
    RectTransform m_content; //Y aqui esta el principal.
    RectTransform[] m_items;

    bool m_handleCenter; //Esta es la que sabe si vamos a mover o no.
    [SerializeField]
    float m_minVelocity = 1f; //Esta es la minima velocidad que tiene que alcanzar para que decida que ha caído
    [SerializeField]
    TouchArea m_touchArea;

	// Use this for initialization
	void Start ()
    {
        // Items are gathered in Start, so children added later are not tracked.
        m_content = m_scroll.content;
        m_items = new RectTransform[m_content.transform.childCount];
        for(int i = 0; i < m_content.transform.childCount; i++)
        {
            m_items[i] = m_content.transform.GetChild(i).GetComponent<RectTransform>();
        }
    }

    private void Update() //Esto contará siempre y cuando estemos manteniendo presionado y ese es nuestro controlador de velocidad está
                          //en X mayor a 0.1f, sino no va a ir.
    {
        // Once movement arms centring, it stays armed until the snap resets it.
        if (m_handleCenter == false)
        {
            m_handleCenter = Mathf.Abs(m_scroll.velocity.x) > 0.1f; //EMPEZAMOS
        }
        if (!m_touchArea.isTouching && m_handleCenter) //SI NO ESTÁ TOCANDO
        {
            if (Mathf.Abs(m_scroll.velocity.x) <= m_minVelocity)//O SI ESTÁ SOLTANDO
            {
                //Ahora lo que estpy haciendo es decir, vale, parámonos, vamos a irnos en cualquier lado.
                m_scroll.velocity = Vector2.zero;
                GetToClosesPoint();
                m_handleCenter = false;
            }
        }

	}

    void GetToClosesPoint()
    {
        //BASICAMENTE LO QUE VAMOS A HACERO ES QUE SE VE HACIA SU CENTRO.
        int index = -1;
        float minDistance = float.MaxValue;
        for (int i = 0; i < m_items.Length; i++)
        {
            // Only items whose screen x lies in (0, Screen.width] can be chosen.
            if(m_items[i].transform.position.x > 0)
            {
                if(m_items[i].transform.position.x <= Screen.width)
                {
                    // Dividing by 2f keeps the half pixel, so a width of 1081 gives a centre of
                    // 540.5.
                    if(Mathf.Abs(Mathf.Abs(m_items[i].transform.position.x) - Screen.width / 2f) < minDistance)
                    {
                        index = i;
                        minDistance = Mathf.Abs(Mathf.Abs(m_items[i].transform.position.x) - Screen.width / 2f);
                    }
                }
            }

        }
        // With no item on screen, nothing moves.
        if (index == -1)
        {
            return;
        }
        // esste seria el item mas cercano ubicado en el centro
        Debug.Log("the closes is " + index);
        Debug.Log("distance to center " + (Mathf.Abs(m_items[index].transform.position.x) - Screen.width / 2f) + " item x pos : " + m_items[index].transform.position.x);

        float newContentX = 0;
        // Only the content moves, and the items follow it. Example: an item at 700 with a centre
        // of 540 moves the content 160 to the left.
        newContentX = m_content.transform.position.x - (Mathf.Abs(m_items[index].transform.position.x) - Screen.width / 2f);
        LeanTween.moveX(m_content.gameObject, newContentX, 0.2f);

        // lo moveremos hacia el, es decir , el content tiene una width independiente del canvas o de la resolucion
        // lo unico resolution dependiente aqui es el centro de la pantalla
        // como nos movemos con el content, en cualquier momento el item que seleccionemos se va a mover a ese centro , por el cual solo necesitamos mover el content
    }
}
