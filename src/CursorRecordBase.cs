/*
 * Keeps one current cursor record and passes backup and restore requests on to the callbacks given
 * to InitCusrorRecord. SetCursorRecordData swaps in a new record and returns the one it replaced.
 * Each forwarding method does nothing while its callback is null, so a call before
 * InitCusrorRecord is harmless.
 */
using UnityEngine;

public class CursorRecordBase {

	protected CursorRecordData currentRecDat;

	public delegate void BackupCursorDelegate(int lastPage, int lastCursor);
	public delegate void RestoreCursorDelegate(int lastCursor);
	public delegate void RestorePageDelegate(int lastPage);
	protected BackupCursorDelegate backupDlg;
	protected RestorePageDelegate restorePageDlg;
	protected RestoreCursorDelegate restoreCursorDlg;

	public CursorRecordBase() {
	}
	
	public virtual void InitCusrorRecord(BackupCursorDelegate bupDlg, RestorePageDelegate resPageDlg, RestoreCursorDelegate resCurDlg)
	{
		currentRecDat = null;
		backupDlg = bupDlg;
		restorePageDlg = resPageDlg;
		restoreCursorDlg = resCurDlg;
	}



	public virtual CursorRecordData SetCursorRecordData(CursorRecordData dat)
	{
		CursorRecordData ret;
		
		// Setting the record that is already held returns null and keeps it. Any other value is
		// stored, and the previous record is returned, which is null on first use.
		if( (currentRecDat != null) && (currentRecDat==dat) )
		{
			ret = null;
		}
		else {
			ret = currentRecDat;
			currentRecDat = dat;
		}
		
		return ret;
	}


	
	public virtual CursorRecordData GetLastCursorRecordData()
	{
		return currentRecDat;
	}

	public virtual void BackupCursor(int lastPage, int lastCursor)
	{
		if( backupDlg != null )
		{
			backupDlg(lastPage, lastCursor);
		}
	}
	
	public virtual void RestorePage(int lastPage )
	{
		if( restorePageDlg != null )
		{
			restorePageDlg(lastPage);
		}
	}
	
	public virtual void RestoreCursor(int lastCursor )
	{
		if( restoreCursorDlg != null )
		{
			restoreCursorDlg(lastCursor);
		}
	}

}
