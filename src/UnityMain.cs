using System.Collections;
using System.Collections.Generic;

// The Unity side of the game loop: the map manager, and the characters whose models are being
// built, updated before the game step (LoadUpdate) and shown after it (PostUpdate).
public class UnityMain
{
	public static UnityMain instance { get; private set; }

	// 着地した (field landing request, read as a pad button)
	public static bool LandingTrigger;

	public UnityMapManager mapManager { get; private set; }

	private List<UnityCharacter.BuildData> buildList = new List<UnityCharacter.BuildData>();

	public UnityMain()
	{
		instance = this;
	}

	// Unity スレッドで生成するバッファを生成
	public void Init()
	{
		mapManager = new UnityMapManager();
		buildList.Clear();
	}

	// Unity スレッドで生成したバッファを解放
	public IEnumerator Exit()
	{
		foreach (UnityCharacter.BuildData data in buildList.ToArray()) {
			data.Reset();
		}
		buildList.Clear();
		yield return null;
		mapManager = null;
	}

	public void AddList(UnityCharacter.BuildData data)
	{
		buildList.Add(data);
	}

	public void RemoveList(ref UnityCharacter.BuildData data)
	{
		if (data == null) {
			return;
		}
		buildList.Remove(data);
		data.Reset();
		data = null;
	}

	public void LoadUpdate()
	{
		foreach (UnityCharacter.BuildData data in buildList.ToArray()) {
			if (data.controller != null) {
				data.controller.BuildUpdate();
			}
		}
	}

	public void PostUpdate()
	{
		LandingTrigger = false;
		foreach (UnityCharacter.BuildData data in buildList.ToArray()) {
			if (data.controller != null) {
				data.controller.PostUpdate();
			}
		}
	}
}
