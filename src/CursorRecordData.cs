/*
 * Remembers a page index and a cursor index for a list, tagged by public id and type fields. Both
 * indexes start at -1, and isSet records whether any setter has run since the last Reset.
 * ResetPage and ResetCursor clear one index but leave isSet true. Dump logs the record, and
 * subclasses may extend Reset and Dump.
 */
using UnityEngine;

public class CursorRecordData
{
    public const int INVALID_PAGE = -1;
    public const int INVALID_CURSOR = -1;

    public int id;
    public int type;

    protected bool isSet;
    protected int pageIndex;
    protected int cursorIndex;

    public CursorRecordData()
    {
        this.id = 0;
        this.type = 0;
        Reset();
    }

    public virtual void Reset()
    {
        isSet = false;
        pageIndex = INVALID_PAGE;
        cursorIndex = INVALID_CURSOR;
    }

    public void ResetPage()
    {
        pageIndex = INVALID_PAGE;
    }

    public void ResetCursor()
    {
        cursorIndex = INVALID_CURSOR;
    }

    public void Set(int pageIdx, int cursorIdx)
    {
        isSet = true;
        pageIndex = pageIdx;
        cursorIndex = cursorIdx;
    }

    public void SetPage(int value)
    {
        isSet = true;
        pageIndex = value;
    }

    public void SetCursor(int value)
    {
        isSet = true;
        cursorIndex = value;
    }

    public int GetPage()
    {
        return pageIndex;
    }

    public int GetCursor()
    {
        return cursorIndex;
    }

    public bool IsSet()
    {
        return isSet;
    }

    public virtual void Dump()
    {
        UIDebug.Log("ID:TYPE=" + this.id + ":" + this.type + " (" + pageIndex + "," + cursorIndex + ")");
    }
}
