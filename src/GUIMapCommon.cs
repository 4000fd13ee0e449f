/*
 * Routes map screen calls to one detail object chosen by mode. OnInit picks the world or the
 * town-and-dungeon detail and initialises it, and OnUpdate and Quit forward to whichever was
 * picked. OnInit must run before OnUpdate or Quit, since both dereference mapDetail;
 * IsThereCloseButton returns false while mapDetail is null.
 */
using UnityEngine;

public class GUIMapCommon : StateFlowBaseTemplate<GUIMapCommon, GUIMapCommonStatus>
{
	public GUIMapDetailBase mapDetail;			// 各マップ機能
	public GUIMapWorld mapWorld;			// 各マップ機能
	public GUIMapTownAndDungeon mapTownAndDungeon;			// 各マップ機能

	void Awake()
	{
	}

	// Use this for initialization
	void Start ()
	{
	}

	protected override void OnDestroyInner()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			mapDetail = null;
			mapWorld = null;
			mapTownAndDungeon = null;
		}
		base.OnDestroyInner();
	}

	protected override void UpdateStatus()
	{
	}

	protected override void Quit(){
		// 呼び出した側にマップを閉じる処理を行う
		mapDetail.OnClose();
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	// GUIMap共通の初期化
	public void OnInit(GUIMapMode mode, GUIMapWindow mapTopWindow, FieldCloseButtonWindow closeBtn)
	{
		// A mode other than these two keeps whatever mapDetail held before.
		switch( mode )
		{
		case GUIMapMode.World:
			mapDetail = mapWorld;
			break;
		case GUIMapMode.TownAndDungeon:
			mapDetail = mapTownAndDungeon;
			break;
		}
		mapDetail.OnInit( mapTopWindow, closeBtn );
	}

	// GUIMap共通の更新
	public GUIMapUpdateRetCmd OnUpdate()
	{
		return mapDetail.OnUpdate();
	}

	/// <summary>
	/// 閉じるコマンドが存在するかを取得する
	/// </summary>
	/// <returns><c>true</c>, if close menu exist was ised, <c>false</c> otherwise.</returns>
	public virtual bool IsThereCloseButton()
	{
		bool result = false;
		if( mapDetail != null ) {
			result = mapDetail.IsThereCloseButton();
		}
		return result;
	}
}
