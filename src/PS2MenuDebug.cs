/*
 * Debug helpers for menus: Log and LogWarning forward to Unity's console only while
 * DebugDefs.PS2M_LOG_OUT is set. A static fixed-size history of key names, newest at index 0,
 * records recent active keys, and exists only in debug builds. CreateRecordActiveKeyBuffer
 * allocates it once, SetActiveKey shifts entries toward the end and stores the new name first,
 * GetActiveKey and GetActiveKeyBufferSize read it, and DestroyRecordActiveKeyBuffer drops it. In
 * non-debug builds each buffer call does nothing or returns -1 or 0.
 */
using UnityEngine;

/// ==================================================================================================================================
///	@brief	メニューデバッグ用定義
/// ==================================================================================================================================
public static class PS2MenuDebug
{
	/// ==================================================================================================================================
	///	構造体・クラス
	/// ==================================================================================================================================

	/// @brief	キー入力記録用クラス
	public class RecordActiveKey
	{
		/// <summary>
		/// Null until a name is first stored into this entry.
		/// </summary>
		public string name;

		public RecordActiveKey()
		{
		}

		///	@brief	バッファ間の値のコピー
		public void CopyTo(RecordActiveKey dst)
		{
			// Strings are immutable, so sharing the reference here is enough.
			dst.name = this.name;
		}
	}

	/// ==================================================================================================================================
	///	変数
	/// ==================================================================================================================================
	static RecordActiveKey[]	buffer = null;

	/// ==================================================================================================================================
	///	関数
	/// ==================================================================================================================================

	/// @brief	ログをコンソールへ出力
	/// @param	str		出力文字列
	public static void Log(string str)
	{
		if (DebugDefs.PS2M_LOG_OUT)
		{
			Debug.Log(str);
		}
	}

	/// @brief	警告ログをコンソールへ出力
	/// @param	str		出力文字列
	public static void LogWarning(string str)
	{
		if (DebugDefs.PS2M_LOG_OUT)
		{
			Debug.LogWarning(str);
		}
	}
	
	/// ------------------------------------
	/// @brief	キー入力記録バッファ生成
	/// @param	num	バッファサイズ
	/// @return	生成したバッファの数（生成済みの場合は-1）
	/// ------------------------------------
	public static int	CreateRecordActiveKeyBuffer(int num=5)
	{
		if (Debug.isDebugBuild)
		{
			// Stays -1 when the buffer already exists; num is then ignored and the old size is
			// kept.
			int	count = -1;
			
			if (buffer == null)
			{
				buffer = new RecordActiveKey[num];
				
				for (int i = 0; i < buffer.Length; i++)
				{
					buffer[i]	= new RecordActiveKey();
				}
				count = buffer.Length;
			}

			return count;
		}

		return -1;
	}

	/// ------------------------------------
	/// @brief	キー入力記録バッファ破棄
	/// ------------------------------------
	public static void	DestroyRecordActiveKeyBuffer()
	{
		if (Debug.isDebugBuild && (buffer != null))
		{
			for (int i = 0; i < buffer.Length; i++)
			{
				buffer[i]	= null;
			}
			buffer	= null;
		}
	}

	/// ------------------------------------
	/// @brief	最前面のキー入力記録バッファ登録
	/// @param	name	登録するキー名
	/// ------------------------------------
	public static void	SetActiveKey(ref string name)
	{
		if (Debug.isDebugBuild && buffer != null)
		{
			// Moves each entry one slot toward the end: with size 5, slot 3 goes to 4, down to
			// slot 0 into 1, and the old slot 4 is lost. With size 1 the loop is skipped and slot
			// 0 is just overwritten.
			for (int i = buffer.Length-2; i >= 0; i--)
			{
				buffer[i].CopyTo(buffer[i+1]);
			}
			buffer[0].name	= name;
		}
	}

	/// ------------------------------------
	/// @brief	指定位置のキー入力記録取得
	/// @param	index	バッファインデックス
	/// @param	dat		取得バッファ参照
	/// ------------------------------------
	public static void	GetActiveKey(int index, ref string dat)
	{
		if (Debug.isDebugBuild && (buffer != null) && (0 <= index) && (index < buffer.Length))
		{
			// A null or empty name both come back as string.Empty; with no buffer, a non-debug
			// build or an index out of range, dat keeps whatever it held.
			if (string.IsNullOrEmpty(buffer[index].name))
			{
				dat = string.Empty;
			}
			else
			{
				// string.Copy hands the caller a separate string instance.
				dat = string.Copy(buffer[index].name);
			}
		}
	}

	/// ------------------------------------
	/// @brief	キー入力記録バッファサイズ取得
	/// @retval	0以上	キー入力記録バッファのサイズ（未生成の場合は0）
	/// ------------------------------------
	public static int	GetActiveKeyBufferSize()
	{
		if (Debug.isDebugBuild)
		{
			// Returns 0 both before creation and for a buffer created with size 0.
			return (buffer != null) ? buffer.Length : 0;
		}

		return 0;
	}
}
