/*
 * Keeps field-menu cursor records in three arrays, each sized by the NUM member of its nested
 * enum, behind a static instance. The first object constructed becomes the instance that Get
 * returns, and Dispose clears it. CreateBuffer must run before any Get...RecordData call.
 * DestroyBuffer nulls every slot and then the arrays.
 */
using UnityEngine;

public class FieldMenuResidentCursorRecordBuffer
{
	public enum CursorData
	{
		ActionCmdForToolBag = 0,

		NUM,
	};

	public enum TabedCursorData
	{
		NUM = 0,
	};

	public enum ToolPartyBagTabedCursorData
	{
		ToolPartyBag = 0,

		NUM,
	};

	/// <summary>
	/// Only the first constructor call sets this; later objects just log a warning and are never
	/// returned by Get.
	/// </summary>
	private static FieldMenuResidentCursorRecordBuffer instance = null;

	private CursorRecordData[] cursorDataBuffer = null;
	private TabedCursorRecordData[] tabedCursorDataBuffer = null;
	private ToolPartyBagTabedCursorRecordData[] toolPartyBagTabedCursorDataBuffer = null;

	// コンストラクタ
	public FieldMenuResidentCursorRecordBuffer()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Debug.LogWarning("FieldMenuResidentCursorRecordBuffer is Exist.");
		}
	}

	// デストラクタ
	public void Dispose()
	{
		// Clears the static slot even when called on an object that never registered; the buffers
		// are left for DestroyBuffer.
		instance = null;
	}

	// インスタンス取得
	public static FieldMenuResidentCursorRecordBuffer Get()
	{
		return instance;
	}

	// バッファ解放
	public void DestroyBuffer()
	{
		if(cursorDataBuffer != null)
		{
			for(int i = 0; i < cursorDataBuffer.Length; ++i)
				cursorDataBuffer[i] = null;
			cursorDataBuffer = null;
		}
		if(tabedCursorDataBuffer != null)
		{
			for(int i = 0; i < tabedCursorDataBuffer.Length; ++i)
				tabedCursorDataBuffer[i] = null;
			tabedCursorDataBuffer = null;
		}
		if(toolPartyBagTabedCursorDataBuffer != null)
		{
			for(int i = 0; i < toolPartyBagTabedCursorDataBuffer.Length; ++i)
				toolPartyBagTabedCursorDataBuffer[i] = null;
			toolPartyBagTabedCursorDataBuffer = null;
		}
	}

	// バッファ確保
	public void CreateBuffer()
	{
		cursorDataBuffer = GUIUtility.DimCreate<CursorRecordData>((int)CursorData.NUM);
		// TabedCursorData.NUM is 0, so this array has no elements and any index into it throws.
		tabedCursorDataBuffer = GUIUtility.DimCreate<TabedCursorRecordData>((int)TabedCursorData.NUM);
		toolPartyBagTabedCursorDataBuffer = GUIUtility.DimCreate<ToolPartyBagTabedCursorRecordData>((int)ToolPartyBagTabedCursorData.NUM);
	}

	/// <summary>
	/// index is a CursorData value cast to int; the arrays are null before CreateBuffer and after
	/// DestroyBuffer.
	/// </summary>
	public CursorRecordData GetCursorRecordData(int index)
	{
		return cursorDataBuffer[index];
	}

	public TabedCursorRecordData GetTabedCursorRecordData(int index)
	{
		return tabedCursorDataBuffer[index];
	}

	public ToolPartyBagTabedCursorRecordData GetToolPartyBagTabedCursorRecordData(int index)
	{
		return toolPartyBagTabedCursorDataBuffer[index];
	}

}
