/*
 * Keeps the scene's camera slots and two camera IDs, the active one and the one before it, and
 * turns those IDs into camera controls through GetSceneCamera and GetCamera. AssignCamera stores a
 * control in a slot and makes that slot active only when no camera is active yet. The set and
 * change methods only move IDs and never touch the slots. GetActiveCameraPos adds the position of
 * a CAMERA_PASS character to the active camera's position.
 */
using UnityEngine;

partial class CScene
{
	/****************
		カメラ
	 ****************/
	public int AssignCamera(CameraID id, CCameraControl camera, string name = null)
	{
		CSceneCamera scene_data = GetSceneCamera(id);
		if (!scene_data)
		{
			return (int)scnRetCode.ERROR;
		}

		if (name == null)
		{
			name = "no_name";
		}

		// A negative active ID means no camera has been made active yet, so the first camera
		// assigned becomes the active one.
		if ((int)ActiveCameraID < 0)
		{
			ActiveCameraID = id;
		}
		if (scene_data.AssignData(camera, name) == scnRetCode.ERROR)
		{
			return (int)scnRetCode.ERROR;
		}
		// The control learns its slot ID only after the slot has accepted it.
		camera.CameraId = id;

		return (int)id;
	}


	public CCameraControl GetCamera(CameraID id)
	{
		CSceneCamera scene_data = GetSceneCamera(id);
		if (!scene_data)
		{
			return null;
		}
		if (scene_data.IsEmpty())
		{
			return null;
		}
		return scene_data.GetCamera();
	}

	/*
		カメラの強制切り替え
	*/
	public void SetActiveCamera(CameraID id)
	{
		DebugDefs.DbgCamChgLog("ActiveCameraID old=" + ActiveCameraID + " :new=" + id);
		ActiveCameraID = id;
	}

	// スクリプトシーケンサの格納しない切換え。カメラ
	public void ChangeActiveCamera(CameraID id)
	{
		DebugDefs.DbgCamChgLog("BeforeCameraID=" + ActiveCameraID + " :ActiveCameraID=" + id);
		BeforeCameraID = ActiveCameraID;
		ActiveCameraID = id;
	}

	public CameraID GetActiveCameraID()
	{
		return ActiveCameraID;
	}
	
	public CCameraControl GetActiveCamera()
	{
		return GetCamera(ActiveCameraID);
	}

	public void SetBeforeCamera(CameraID id)
	{
		BeforeCameraID = id;
	}

	public CameraID GetBeforeCameraID()
	{
		return BeforeCameraID;
	}
	
	public CCameraControl GetBeforeCamera()
	{
		return GetCamera(BeforeCameraID);
	}

	/*
		カメラポシション計算

		@param	cam_pos カメラポジション
		@return	1
	*/
	public int GetActiveCameraPos(out Vector3 cam_pos)
	{
		cam_pos = Vector3.zero;
		// Searches character slots 64 up to but not including 128 for the first active character
		// of type CAMERA_PASS.
		CCharacter2 action_cam = GetCharacterType(SCN_TYPE.CAMERA_PASS, 64, 128);
		CCamera scene_cam = GetActiveCamera();
		if (scene_cam)
		{
			cam_pos = scene_cam.GetPos();
		}
		if ((action_cam) && (scene_cam))
		{
			Vector3 pos = action_cam.GetPosition();
			mg_calc.mgAddVector(ref cam_pos, pos);
		}
		// Always returns 1, and cam_pos stays zero when there is no active camera.
		return 1;
	}
}
