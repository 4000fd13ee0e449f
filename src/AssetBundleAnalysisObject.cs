/*
 * Preloads the assets listed in a setting file and tracks when they finish loading. LoadAsync
 * reads the file. Execute keeps the path lines that follow a signature line and an attribute line.
 * AssetLoadAsyncAll starts an asynchronous load for each path and locks it against deletion until
 * ReleaseDeleteLock is called. IsLoadBusy then reports whether any load that was started is still
 * pending.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// コンテナ用AssetBundleを事前読込するためのクラス
/// </summary>
public class AssetBundleAnalysisObject
{
	public const string SIGNATURE_CODE = "<Touch Setting File>";

	enum LINE
	{
		Signature = 0,
		Attribute,
		BodyStart,
	}

	private string mSettingPath;
	private string mBody;
	private List<string> mUnity3dPathList = new List<string>();
	private List<AssetAccessor> mAssetList = new List<AssetAccessor>();

	//=================================================
	// public メソッド
	
	/// コンストラクタ
	public AssetBundleAnalysisObject( string path )
	{
		mSettingPath = path;
	}
	
	/// 非同期読込
	public bool LoadAsync( bool preload )
	{
		if ( ReadSettingFileSync( mSettingPath ) == false )
			return false;

		Execute();
		return AssetLoadAsyncAll( preload );
	}
	
	/// 読込中かどうか[true : 読込中]
	public bool IsLoadBusy()
	{
		return IsAssetLoadBusy();
	}
	
	/// 管理中のファイルパスと同じ物か返す
	public bool IsSamePath( string path )
	{
		return mSettingPath == path;
	}
	

	//=================================================

	/// セッティングファイルの読み込み
	bool ReadSettingFileSync( string path )
	{
		mBody = @file.ReadAllText( path );
		if (string.IsNullOrEmpty (mBody))
		{
			return false;
		}
		// Windows line ends become plain newlines so that no line keeps a trailing '\r', which
		// would make the signature comparison fail.
		mBody = mBody.Replace( "\r\n", "\n" );
		return true;
	}
	
	/// 読み込まれたセッティングファイルの解析
	bool Execute()
	{
		if ( mBody == null )
			return false;

		char[] kaigyou = { '\n' };
		string[] lines = mBody.Split( kaigyou );

		if ( lines[ (int)LINE.Signature ] != SIGNATURE_CODE )
		{
			return false;
		}
		
		mUnity3dPathList.Clear();
		mUnity3dPathList.TrimExcess();
		for ( int i = (int)LINE.BodyStart; i < lines.Length; ++i )
		{
			if ( lines[ i ] != string.Empty )
				mUnity3dPathList.Add( lines[ i ] );
		}
		return true;
	}
	
	/// 非同期読込
	bool AssetLoadAsyncAll( bool refCntIgnore )
	{
		if ( mBody == null )		return false;
		if ( mUnity3dPathList.Count == 0 )	return false;
		
		// 用意されているアセットを非同期読み込みする
		foreach ( string path in mUnity3dPathList )
		{
			var path2 = path.Replace( @"\", @"/" );
			AssetAccessor acc = App.assetManager.LoadDataAsync( path2, refCntIgnore );
			if ( acc != null )
			{
				// Accessors that come back null are not tracked, so IsLoadBusy never waits on
				// them.
				acc.SetDeleteLock( true );
				mAssetList.Add( acc );
			}
		}
		
		return true;
	}
	
	/// アセットを非同期読込中かどうか[読込中 : true]
	bool IsAssetLoadBusy()
	{
		// An empty list counts as not busy.
		foreach ( var asset in mAssetList )
		{
			if ( !asset.isLoaded )	return true;
		}
		return false;
	}
	
	/// 削除毎号ロックの解除
	public void ReleaseDeleteLock()
	{
		foreach ( var asset in mAssetList )
		{
			asset.SetDeleteLock( false );
		}
	}
}
