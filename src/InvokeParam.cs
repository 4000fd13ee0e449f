// ウィンドウの終了時に呼ぶメソッド（名前で呼ぶ、delay秒後）
// A method a window calls by name on activeScript when it ends, at once or after delay seconds.
using System;
using UnityEngine;

[Serializable]
public class InvokeParam
{
	public MonoBehaviour activeScript;
	public string methodToInvoke;
	public float delay;
}
