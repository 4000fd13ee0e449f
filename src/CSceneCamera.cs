// A camera slot of the scene: the camera control assigned to it under a name.
public class CSceneCamera : CSceneData
{
	private CCameraControl Camera;

	public CSceneCamera()
	{
		InitSceneData();
	}

	public CCameraControl GetCamera()
	{
		return Camera;
	}

	public scnRetCode AssignData(CCameraControl camera, string name)
	{
		if ((name == null) || (camera == null))	return scnRetCode.ERROR;

		ResetAllStatus();

		Camera = camera;
		Name = name;
		SetStatus(SCN_ST.ASSIGN);

		return scnRetCode.SUCCESS;
	}

	public override void InitSceneData()
	{
		Camera = null;
		base.InitSceneData();
	}
}
