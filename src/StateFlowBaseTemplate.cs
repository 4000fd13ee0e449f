using UnityEngine;

public class StateFlowBaseTemplate<TClass, TStatus> : StateFlowBase {

	// 現在のステート
	[HideInInspector]
	protected TStatus currentStatus;
	// 1つ前のステート
	[HideInInspector]
	protected TStatus oldStatus;
	// 次のステート
	[HideInInspector]
	protected TStatus nextStatus;
	
	// ステートがない状態
	protected readonly TStatus noneStatus = default(TStatus);
	
	// インスタンス（シングルトン）
	static TClass instance;
	
	
	
	/** @fn public virtual bool IsStatusReadyToUse()
	 *  @brief 使える状態かどうか
	 *  @return */
	public virtual bool IsStatusReadyToUse()
	{
		bool result = false;
		if(!currentStatus.Equals(noneStatus))
		{
			if(currentStatus.Equals(GetStatusReadyToUse()))
			{
				result = true;
			}
		}
		
		return result;
	}
	
	/** @fn virtual protected TStatus GetStatusReadyToUse()
	 *  @brief 使える状態を返す（オーバーロードして使って）
	 *  @return */
	virtual protected TStatus GetStatusReadyToUse()
	{
		return default(TStatus);
	}
	
	
	
	/** @fn protected void SetNextStatus(TStatus next)
	 *  @brief 次に遷移するステートを設定する
	 *  @param[in] next はステート */
	protected void SetNextStatus(TStatus next)
	{
		if(!nextStatus.Equals(noneStatus))
		{
			Debug.LogWarning(string.Format("override Next Status: {0} {1}", nextStatus.ToString(), next.ToString()));
		}
		nextStatus = next;
	}
	
	/** @fn protected void ChangeNextStatus()
	 *  @brief 指定されたステートへ遷移させる */
	protected void ChangeNextStatus()
	{
		// 遷移させる
		if(!nextStatus.Equals(noneStatus))
		{
			oldStatus = currentStatus;
			
			currentStatus = nextStatus; 
			
			nextStatus = noneStatus;
		}
	}
	
	
	
	/** @fn public static TClass Get()
	 *  @brief インスタンス取得（シングルトン）
	 *  @return */
	public static TClass Get()
	{
		return instance;
	}
	
	/** @fn protected void InitInstance(TClass t)
	 *  @brief インスタンス初期化（シングルトン）
	 *  @param[in] t はインスタンス */
	protected void InitInstance(TClass t)
	{
		if(instance == null)
		{
			instance = t;
		}
		else
		{
			Debug.LogError("Instance is Exist.");
		}
	}
	
	/** @fn void OnDestroy()
	 *  @brief フレームワークへのコールバック関数 */
	void OnDestroy()
	{
		UIDebug.Log(this.name + ": " + "OnDestroy()");
		OnDestroyInner();
		if(object.ReferenceEquals(instance, this)) instance = default(TClass);
	}
	
	/** @fn virtual protected void OnDestroyInner()
	 *  @brief フレームワークへのコールバック関数（オーバーロード） */
	virtual protected void OnDestroyInner()
	{
	}
}
