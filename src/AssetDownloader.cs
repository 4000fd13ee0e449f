/*
 * Runs one download at a time for an AssetLoader. Start opens a WWW request for the prefixed path,
 * from cache or fresh, and remembers the loader. Update, called repeatedly, waits for the request
 * to finish, hands the bundle to the loader's Done, then calls Dispose, which releases the request
 * and frees this downloader for the next Start.
 */
using UnityEngine;


public class AssetDownloader
{
	//===========================================================
	// メンバ変数
	//===========================================================
	
	private WWW		www;
	private AssetLoader	loader;
	
	//===========================================================
	// プロパティ
	//===========================================================

	//------------------------------------------------------------
	// ダウンロード中か
	public bool	isLoading
	{
		// The downloader counts as busy from Start until Dispose clears the loader.
		get{ return loader != null;}
	}

	//------------------------------------------------------------
	// 確認
	public bool	isSameLoader(AssetLoader loader)
	{
		return this.loader == loader;
	}

	//===========================================================
	// 関数
	//===========================================================

	//------------------------------------------------------------
	// データのダウンロードを開始する
	public void	Start( string fullpath, AssetLoader loader, ThreadPriority threadPrio, bool cache )
	{
		fullpath = PathManager.GetAssetPrefixPath() + fullpath;
		if( cache )
		{
			// The version argument is fixed, so once this path is cached, the cached copy is
			// reused rather than fetched again.
			www		= WWW.LoadFromCacheOrDownload( fullpath, 1 );
		}
		else
		{
			www		= new WWW( fullpath );
		}
		
		www.threadPriority	= threadPrio;
		
		this.loader	= loader;
	}


//------------------------------------------------------------
// 更新
	public void	Update()
	{
		if( www == null ){ return; }
		
		if( isLoading && www.isDone ){
			// The error text is passed to the assert and logged. Done is then called with whatever
			// bundle the finished request holds.
			Debug.AssertMsg(string.IsNullOrEmpty(www.error), www.error);
			if( !string.IsNullOrEmpty(www.error) ){ UnityEngine.Debug.LogError(www.error); }
			loader.Done(www.assetBundle);
			this.Dispose();
		}
	}

	//------------------------------------------------------------
	// 破棄
	public void	Dispose()
	{
		if( !isLoading ){ return; }
		
		if(www == null){ return; }
		
		www.Dispose();
		www = null;
		
		loader	= null;
	}

}//class AssetDownLoader
