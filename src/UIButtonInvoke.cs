using UnityEngine;

// Calls a method by name on a script when its button is clicked (after a delay if one is set).
public class UIButtonInvoke : MonoBehaviour
{
	public MonoBehaviour	scriptWithMethodToInvoke;
	public string			methodToInvoke;
	public float			delay;

	public static void SetInvokeParameter(UIButtonInvoke button, MonoBehaviour script, string method, float delay_sec = 0.0f)
	{
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		button.delay = delay_sec;
	}

	public static void PlayButtonInvokeInf(ButtonInvokeInf inf)
	{
		CallInvoke(inf.target, inf.invoke, inf.delaySecond);
	}

	private static void CallInvoke(MonoBehaviour script, string method, float delay_sec)
	{
		if (script == null || string.IsNullOrEmpty(method)) {
			return;
		}
		if (delay_sec == 0.0f) {
			script.SendMessage(method);
		}
		else {
			script.Invoke(method, delay_sec);
		}
	}

	void OnClick()
	{
		if (enabled) {
			PlayInvoke();
		}
	}

	public void PlayInvoke()
	{
		CallInvoke(scriptWithMethodToInvoke, methodToInvoke, delay);
	}
}
