/*
 * Adds nothing of its own; uses CursorRecordBase's record keeping and callbacks unchanged.
 */
using UnityEngine;

public class CursorRecordList : CursorRecordBase {

	public CursorRecordList() {
	}

}
