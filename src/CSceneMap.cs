// A map slot of the scene: the CMap assigned to it under a name.
public class CSceneMap : CSceneData
{
	private CMap Map;

	public CSceneMap()
	{
		InitSceneData();
	}

	public CMap GetMap()
	{
		return Map;
	}

	public scnRetCode AssignData(CMap map, string name)
	{
		if ((name == null) || (!map))	return scnRetCode.ERROR;

		ResetAllStatus();

		Map = map;
		Name = name;
		SetStatus(SCN_ST.ASSIGN);

		return scnRetCode.SUCCESS;
	}

	public override void InitSceneData()
	{
		Map = null;
		base.InitSceneData();
	}
}
