// A sky slot of the scene: the CMapSky assigned to it under a name.
public class CSceneSky : CSceneData
{
	private CMapSky Sky;

	public CSceneSky()
	{
		InitSceneData();
	}

	public CMapSky GetSky()
	{
		return Sky;
	}

	public bool AssignData(CMapSky sky, string name)
	{
		if ((name == null) || (sky == null))	return false;

		ResetAllStatus();

		Sky = sky;
		Name = name;
		SetStatus(SCN_ST.ASSIGN);

		return true;
	}

	public override void InitSceneData()
	{
		Sky = null;
		base.InitSceneData();
	}
}
