/*
 * Coroutine steps for a debug menu. Init clears Exit, readies the cameras and letterboxes the
 * camera named "Debug Camera". The loop step yields NEXT once Exit is set and CONTINUE otherwise.
 * Exit fades the main scene out, one step per frame.
 */
using System.Collections;
using UnityEngine;

public static class dbgloop
{
	public static bool Exit { get; set; }

	public static IEnumerator dq_debugmenu_init(InitLoopArg arg)
	{
		Exit = false;

		App.cameraManager.Init();

		// Debug Camera の取得.
		Camera debugCamera = null;
		foreach (Camera c in Camera.allCameras) {
			if (c.name == "Debug Camera") {
				debugCamera = c;
				break;
			}
		}
		Debug.AssertMsg(debugCamera, "Debug Camera not found!");

		// ブラックベルトの描画領域を設定.
		App.cameraManager.SetViewportForBlackBelt(debugCamera);

		yield break;
	}

	public static IEnumerator dq_debugmenu_exit()
	{
		dqCScene scene = mloop.GetMainScene();
		scene.FadeOut(8);
		while (!scene.FadeCheck()) {
			scene.FadeStep();
			yield return null;
		}
	}

	public static IEnumerator dq_debugmenu_loop()
	{
		yield return Exit ? (int)LoopExitCode.NEXT : (int)LoopExitCode.CONTINUE;
	}
}
