using UnityEngine;

// 基底：ステートフロー
// Base of every screen's state flow: while updateStatus is set it runs UpdateStatus each frame;
// StateMenu keeps the flows and calls their back, close and bring-in-back handlers, and
// CallQuit/CheckQuitEnd to take their windows down.
public class StateFlowBase : MonoBehaviour, IControlTouchObject {

	// 終了時に呼ぶデリゲート
	public delegate void FinishDelegate();

	// UpdateStatusを毎フレーム呼ぶかどうか
	protected bool updateStatus;
	// Exitで一度だけ呼ぶ
	public FinishDelegate finishDelegate;
	protected bool isRunFinishDelegate;
	// Quitを呼んだかどうか
	private bool isCallQuit;

	// フローを動かすか (the component's enabled: Update runs only while it is on)
	public bool enableState
	{
		get { return this.enabled; }
		set { this.enabled = value; }
	}

	void Update()
	{
		if (this.updateStatus) {
			this.UpdateStatus();
		}
	}

	// メニュー開始（SetStateFlowしてからBeginする）
	public virtual void StartMenu()
	{
		this.Begin();
	}

	public virtual void Begin()
	{
		this.isRunFinishDelegate = false;
		this.isCallQuit = false;
	}

	public virtual void End()
	{
	}

	// ステート更新（オーバーロードして使って）
	protected virtual void UpdateStatus()
	{
	}

	public virtual void BackButton()
	{
	}

	// 閉じるボタン：ウィンドウを片付ける
	public virtual void CloseButton()
	{
		this.CallQuit();
	}

	// 戻ってきた時
	public virtual void BringInBack(int type)
	{
	}

	// ウィンドウの破棄（オーバーロードして使って）
	protected virtual void Quit()
	{
	}

	// ウィンドウの破棄が終わったか（オーバーロードして使って）
	protected virtual bool IsQuitEnd()
	{
		return true;
	}

	// Quitは一度だけ
	public void CallQuit()
	{
		if (this.isCallQuit) {
			return;
		}
		this.isCallQuit = true;
		this.Quit();
	}

	public bool CheckQuitEnd()
	{
		return this.IsQuitEnd();
	}

	protected virtual void EnableUIPanel(bool sw)
	{
	}

	public virtual void DownScreenBrightness()
	{
	}

	public virtual void AddDownScreenBrightness()
	{
	}

	public virtual void ResetScreenBrightness()
	{
	}

	public virtual void ForceResetScreenBrightness()
	{
	}
}
