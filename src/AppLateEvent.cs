/*
 * Each LateUpdate calls the camera manager's PostLateUpdate first, then LatestUpdateEngine.Update.
 */
using UnityEngine;

public class AppLateEvent : MonoBehaviour {


	void LateUpdate () {
		App.cameraManager.PostLateUpdate();

		LatestUpdateEngine.Update();
	}
}
