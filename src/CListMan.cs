/*
 * Manages a linked list of CList nodes, each holding a T together with an id and a delete key, and
 * one cursor for walking the list. Callers add items with NewList, walk with GetStart, repeated
 * Get and optional Back, and finish with GetEnd. Items can be removed by id or by delete key. Only
 * one walk can be active at a time, and adding an item cancels any walk in progress.
 */
using UnityEngine;

public class CListMan<T> : CppClass where T: class, new()
{

    // リストの先頭
    protected CList<T> m_ListTop = null;
    // リストの途中
    protected CList<T> m_pWork = null;

    // ポインタが最後まで行ったら立てる(再度呼ばれたときの対応)
    protected bool m_LastPoint = false;

    public CListMan()
    {
	    m_ListTop = null;
	    m_pWork = null;
	    m_LastPoint = false;
    }

    /// <summary>
    /// Appends the new node at the end and returns the node's data object, so the caller fills in
    /// the T in place.
    /// </summary>
    public T NewList(int id, DELETE_KEY dk)
    {
	    CList<T> work = new CList<T>();

        if (!work)    //エラー
        {
            return null;
        }
	
	    work.SetID(id);
	    work.SetDeleteKey((uint)dk);
	
	    m_pWork = null;
	    m_LastPoint = false;
	
	    if (m_ListTop != null)
	    {
		    m_ListTop.AddLast(work);
	    }
	    else
	    {
		    m_ListTop = work;
	    }
	
	    return work.pGetData();
    }

    /// <summary>
    /// Returns -1 and leaves the cursor alone if a walk is already active. Once Get has passed the
    /// end the cursor is null again, so GetStart succeeds.
    /// </summary>
    public int GetStart()
    {
	    if (m_pWork != null)
	    {
		    return -1;
	    }
	
	    m_pWork = m_ListTop;
	    m_LastPoint = false;
	
	    return 0;
    }
	
    /// <summary>
    /// Returns the current item and advances the cursor. It returns null with id 0 before GetStart
    /// or after the last node.
    /// </summary>
    public T Get(out int id)
    {
	    id = 0;
	
	    if (m_pWork == null)
	    {
		    return null;
	    }
	
	    T work = m_pWork.pGetData();
	    id = m_pWork.GetID();
	
	    m_pWork = m_pWork.GetNext();
	    if (m_pWork == null)
	    {
		    m_LastPoint = true;
	    }

	    return work;
    }

    /// <summary>
    /// Steps back one node so the next Get repeats the item just returned. After Get has returned
    /// the last item, Back puts the cursor on the last node. At the head of the list it does
    /// nothing.
    /// </summary>
    public void Back()
    {
	    if (m_pWork == null)
	    {
		    if (m_LastPoint)
		    {
			    m_LastPoint = false;
			
			    if (m_ListTop != null)
			    {
				    m_pWork = m_ListTop.GetLast();
			    }
		    }
		
		    return;
	    }
	
	    // 先頭にポインタがあるなら無視
	    if (m_pWork == m_ListTop)
	    {
		    return;
	    }
	
	    m_pWork = m_pWork.GetPrev();
    }
	
    public void GetEnd()
    {
	    m_pWork = null;
	    m_LastPoint = false;
    }
	
    public int GetNum()
    {
	    if (m_ListTop == null)
	    {
		    return 0;
	    }
	    return m_ListTop.GetNum();
    }

    public void RemoveID(int id)
    {
	    CList<T> work = m_ListTop;
    	
	    while (work != null)
	    {
            // The next node is saved before Remove clears the links, so the scan continues and
            // removes every node with a matching id.
            CList<T> p = work.GetNext();

            if (work.GetID() == id)
		    {
			    Remove(work);
		    }
    		
		    work = p;
    		
	    }
    }
    public void RemoveDeleteKey(DELETE_KEY del_key)
    {
	    CList<T> work = m_ListTop;
    	
	    while (work != null)
	    {
            // Same saved-next scan as RemoveID, removing every node whose delete key matches.
            CList<T> p = work.GetNext();

            if (work.GetDeleteKey() == (uint)del_key)
		    {
			    Remove(work);
		    }
    		
		    work = p;
    		
	    }
    }

    public void AllRemove()
    {
	    m_ListTop = null;
	    m_pWork = null;
	    m_LastPoint = false;
    }
		
    protected void Remove(CList<T> list)
    {
	    CList<T> prev = list.GetPrev();
	    CList<T> next = list.GetNext();
	
	    if (prev == null)
	    {
		    m_ListTop = next;
		    if (next != null)
		    {
			    next._manager_prev = null;
		    }
	    }
	    else
	    {
		    prev.SetNext(next);
	    }
	
	    list._manager_next = null;
	    list._manager_prev = null;
    }
}
