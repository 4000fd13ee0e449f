// 基底：ウィンドウの機能部品（リストの選択・決定を名前で持ち主へ返す）
// Base of a functional part of a window: Init builds it, and the list rows it binds call
// activeMethod / twiceTapMethod by name on the owner's objects.
using UnityEngine;

public class WindowFunctionalPartBase
{
	public MonoBehaviour	activeObject;
	public string			activeMethod;
	public MonoBehaviour	twiceTapObject;
	public string			twiceTapMethod;

	public virtual void Init()
	{
	}
}
