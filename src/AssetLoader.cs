/*
 * Holds one asset bundle and its reference count for the asset manager. The loader starts empty,
 * receives its bundle from Done once a download finishes, and hands out the main object or
 * sub-objects while the bundle is held. RentAccessor raises the count and BorrowAccessor lowers
 * it, asking App.assetManager to remove the loader when the count reaches zero, or at once during
 * a forced-delete period. While SetDeleteLock is on, releases are stocked and later subtracted by
 * Update. Unload drops the bundle but keeps objects already loaded from it, whereas Destroy
 * unloads those too and resets the path and count.
 */
using UnityEngine;
using System;


public class AssetLoader
{
	//===========================================================
	// 属性
	//===========================================================
	[Flags]
	public enum	Flag
	{
		/// <summary>
		/// A bit flag, so IsFlag can test several bits at once.
		/// </summary>
		Scene	= 1<<0,
	}


	//===========================================================
	// メンバ変数
	//===========================================================
	private int	counter;					// 参照カウンタ
	private int	groupId;				// グループID
	private AssetBundle				asset;					// アセット本体
	private Flag					flag;					// 特殊フラグ

	/// <summary>
	/// While set, BorrowAccessor stocks its decrement instead of applying it, and Update reports
	/// the loader as still alive.
	/// </summary>
	private bool	locking;			// インスタンスが常駐して常時参照と見なす場合に使用
	/// <summary>
	/// Releases made while locked. Update subtracts them from counter once locking is off.
	/// </summary>
	private int		stockCounter;		// 一時的な参照カウンターに使用

	private bool	delFlag;	// 破棄予約されたか


	//===========================================================
	// 関数
	//===========================================================
	//------------------------------------------------------------
	// コンストラクタ
	public AssetLoader(string filepath, Flag flag, int group)
	{
		// パスを保存して
		this.filepath	= filepath;
		this.flag		= flag;

		// とりあえち
		this.counter	= 0;
		this.groupId	= group;
		this.asset		= null;
		this.locking	= false;
		this.stockCounter = 0;
	}
    
	//------------------------------------------------------------
	// 属性チェック
	public bool IsFlag(Flag flagMask)
	{
		// True only when every bit of the mask is set. Example: testing Scene on a loader created
		// with Scene gives true, and an empty mask always gives true.
		return ( flag & flagMask ) == flagMask;
	}

	//------------------------------------------------------------
	// パスを返す
	public string filepath
	{
		get;
		private set;
	}

	//------------------------------------------------------------
	/// <summary>
	/// 破棄禁止か
	/// </summary>
	public void SetDeleteLock( bool flg )
	{
		locking = flg;
	}

	//------------------------------------------------------------
	// データ読み込み完了を返す
	public bool isLoaded
	{
		// Requires both that the cache system is ready and that Done has delivered a bundle.
		get{ return Caching.ready && asset != null;}
	}

	//------------------------------------------------------------
	public UnityEngine.Object	getMainObject
	{
		get{ return asset != null ? asset.mainAsset : null; }
	}

	//------------------------------------------------------------
	public T[]	getSubObjects<T>() where T : class
	{
		if( asset != null ){
			// Loads every object of the type, then casts each with as. An entry that is not a T
			// becomes null in the array rather than throwing.
			UnityEngine.Object[] objects	= asset.LoadAll( typeof(T) );
			
			T[] array = new T[objects.Length];
			for( int i=0; i<objects.Length; ++i ){
				array[i] = objects[i] as T;
			}
			objects = null;
			return array;
		}
		
		return null;
	}

	//------------------------------------------------------------
	public T	getSubObject<T>( string name ) where T : class
	{
		if( asset != null ){
			return asset.Load( name, typeof(T) ) as T;
		}
		return null;
	}

	//------------------------------------------------------------
	// 参照カウンタ取得
	public int	referenceCounter
	{
		get
		{
			return this.counter;
		}
	}

	//------------------------------------------------------------
	// グループID
	public int	group
	{
		get
		{
			return this.groupId;
		}
	}

	//------------------------------------------------------------
	// ダウンロード完了通知
	public void	Done(AssetBundle asset)
	{
		// A null bundle is ignored, so isLoaded stays false.
		if( asset != null ){
			this.asset	= asset;
		}
	}

	//------------------------------------------------------------
	// 破棄
	public void	Destroy()
	{
		if( asset != null ){
			// Unload(true) also destroys objects already loaded from the bundle, unlike the
			// Unload(false) calls below.
			this.asset.Unload(true);
			this.asset	= null;
		}
		this.filepath = string.Empty;
		
		this.counter	= 0;
	}

	//------------------------------------------------------------
	// 破棄
	public void	Unload(bool sceneOnly)
	{
		// With sceneOnly set, only loaders flagged Scene release their bundle. Otherwise any held
		// bundle is released.
		if( sceneOnly ){
			if( this.IsFlag( Flag.Scene ) && this.asset != null){
				this.asset.Unload(false);
				this.asset	= null;
			}
		}else if( this.asset != null){
			this.asset.Unload(false);
			this.asset	= null;
		}
	}

	//------------------------------------------------------------
	// 更新
	public bool	Update()
	{
		// While locked, stocked releases are held back and the loader counts as still in use.
		if( this.locking )
		{
			return true;
		}
		if( this.stockCounter > 0 )
		{
			// Example: a counter of 3 with 2 stocked releases leaves 1 and returns true. With 3
			// stocked releases it reaches 0 and returns false.
			this.counter -= this.stockCounter;
			this.stockCounter = 0;
			if( this.counter <= 0 )
			{
				return false;
			}
		}
		return true;
	}

	//------------------------------------------------------------
	// カウンタ操作
	public void RentAccessor()
	{
		this.counter++;
	}

	public void BorrowAccessor()
	{
		// A release with no outstanding rents is ignored, so this method never drives the count
		// below zero.
		if( counter <= 0 )
		{
			return;
		}

		// During forced deletion, removal is requested at once and the count is zeroed, regardless
		// of other holders or the lock.
		if( App.assetManager.forceDeleteCounter > 0 )
		{
			// 強制削除期間なのでリストから即削除
			App.assetManager.RemoveAsset(this);
			counter = 0;
		}else{
			if( locking )
			{	// 強制的に保持しているのでカウンタは減らさない
				// The release is remembered rather than applied. Update subtracts it once locking
				// is off.
				stockCounter ++;
			}
			else
			{
				this.counter--;
				if( this.counter <= 0 ){
					// マネージャへ削除を予約
					App.assetManager.RemoveAsset(this);
				}
			}
		}
	}

}//class AssetLoader
