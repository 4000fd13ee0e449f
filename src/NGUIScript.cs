
/// <summary>
/// Owns one NGUIDebugScriptRunner, which is created and initialized on Awake, stepped every Update,
/// and terminated and dropped on destroy.
/// </summary>
public class NGUIScript : UnityEngine.MonoBehaviour {

	public NGUIDebugScriptRunner scriptRunner;
	
	// Use this for initialization
	void Awake () {
		Debug.Log("Start:NGUIScript");
		scriptRunner = new NGUIDebugScriptRunner();
		scriptRunner.Init();
	}

	void OnDestroy() {
		Debug.Log("Destroy:NGUIScript");
		scriptRunner.Term();
		scriptRunner = null;
	}

	void Update () {
		scriptRunner.Update();
	}
}
