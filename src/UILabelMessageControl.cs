/*
 * Implements IMessageControl directly on one NGUI UILabel, without paging or animated drawing.
 * SetMessage writes the whole text at once, and most interface members are empty or return fixed
 * values.
 */
using UnityEngine;

/// <summary>
/// リソース使用なしのIMessageControlを実装
/// </summary>
public class UILabelMessageControl : IMessageControl
{
	public UILabel TargetLabel{ get; set; }
	private bool _useReplaceTag = true;
	private bool _useBranchTag = true;

	public void SetMessage( string msg )
	{
		Debug.Assert(TargetLabel!=null);
		// Only one trailing newline is removed: "abc\n" becomes "abc" and "ab\n\n" becomes "ab\n",
		// while an empty string passes through.
		int lastIndex = msg.Length - 1;
		if (lastIndex >= 0 && msg[lastIndex] == '\n')
		{
			msg = msg.Substring(0, msg.Length-1);
		}
		
		TargetLabel.text = msg;
		// DrawCount is set to the full label length, so the text counts as fully drawn at once.
		DrawCount = TargetLabel.text.Length;
	}

	public void SetUseReplaceTag( bool use ){ _useReplaceTag = use; }
	
	/// <summary>
	/// Returns the new value.
	/// </summary>
	public bool SetUseBranchTag( bool use ){ return _useBranchTag = use; }

	#region Accessor
		public int NowPage{ get; set; }

		public int DrawCount{ get; set; }

		public CMessage Owner{ get; set; }
	#endregion

	#region Interface
		public bool IsOpened(){ return true; }
		public void Close(){}
		public void Reset(){}
		public void SetDrawType( MessageControlDefs.DrawType type ){}
		public void SetPos( Vector3 pos ){}
		public void SetScale( Vector3 scale ){}
		public Vector3 GetSize(){ return Vector3.zero; }
		public void SetLabelPosOfs( Vector2 ofs ){}
		public void SetDispFrame( bool disp ){}
		public bool IsDispFrame(){ return false; }
		public float GetTextWidth( string text ){ return TextUtility.GetTextWidth(TargetLabel,text); }
		public bool AddPage( string msg ){ return false; }
		public void GoNextPage(){}
		/// <summary>
		/// The label is a single page: 0 when it has no text, otherwise 1.
		/// </summary>
		public int GetPageNum(){ return string.IsNullOrEmpty(GetText())?0:1; }
		public bool IsDrawFinished(){ return true; }
		public string GetText(){ return TargetLabel.text; }
		public bool UseReplaceTag(){ return _useReplaceTag; }
		public bool UseBranchTag(){ return _useBranchTag; }
		public bool HasNameTab(){ return false; }
		public void SetCenteringLabel( bool sw2 ){}
		public bool IsCenteringLabel(){ return false; }
	#endregion
}
