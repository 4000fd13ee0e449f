/*
 * Wraps a RunScript interpreter for event scripts. SetupScript loads the bytecode and registers
 * the external function, and RunScript queues a program number. Each Step then either starts the
 * queued program or resumes the running one, and reports true once nothing is left to run.
 */
using UnityEngine;

public class CEvent
{
	protected RunScript		mScript;

	protected int				mProg_no;       

	protected CScene		mScene;

	public CEvent()
	{
		mScript	= new RunScript();
		Initialize();
	}

	public virtual void Initialize()
	{
		mScene		= null;
		mProg_no	= -1;
	}

	public virtual bool Step()
	{
		return Step(null);
	}

	/// <summary>
	/// Returns true, without running anything, when SCRIPT_VILL_SCRIPT_DISABLE is set. A start
	/// whose Run returns 1 reports false. The pending number is cleared either way, so later Steps
	/// resume the program instead of restarting it.
	/// </summary>
	public virtual bool Step(System.Object obj)
	{
		bool ret = true;

		// スクリプト全略
		if (!DebugDefs.SCRIPT_VILL_SCRIPT_DISABLE) {
			if (mProg_no < 0 && mScript.IsEnd()) {
				return true;
			}
			// イベント開始
			if (mProg_no >= 0) {
				ret	= !(mScript.Run(mProg_no, obj) == 1);
				mProg_no	= -1;
			} else {
				// イベント再開
				mScript.Resume(obj);

				// スクリプトが終了したか
				ret	= mScript.IsEnd();
			}
		}

		return ret;
	}

	public virtual void FinishScript()
	{

	}

	/// <summary>
	/// 呼び出し元の3D描画タイミング
	/// </summary>
	public virtual void Draw()
	{

	}

	public void SetScene(CScene scene)
	{ 
		mScene = scene;
	}

	public virtual void SetupScript(byte[] data, int stack_num, int call_num, ScriptFunction func)
	{
		mScript.Load(data, stack_num, call_num);
		mScript.SetExtFunc(func);
	}

	public virtual bool RunScript(int pno)
	{
		return RunScript(pno, true);
	}

	/// <summary>
	/// Queues pno when none is pending or when coercion is true, and returns false. Otherwise it
	/// refuses and returns true. The one-argument overload always forces, so it replaces any
	/// pending program.
	/// </summary>
	public virtual bool RunScript(int pno, bool coercion)
	{
		// スクリプト実行許可
		if (mProg_no < 0 || coercion) {
			mProg_no	= pno;
			return false;
		}
		return true;
	}
}
