/*
 * Holds an integer order value for a cave list item, which subclasses can set directly and callers
 * read through OrderValue.
 */
using UnityEngine;

public class BaseCaveListItem : MonoBehaviour
{
    protected int m_orderValue = 0;

    /*--------------
        Mutators
     *--------------*/
    public int OrderValue { get { return m_orderValue; } }

    public void SetOrderValue(int orderValue)
    {
        m_orderValue = orderValue;
    }
}
