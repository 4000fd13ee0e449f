/// <summary>
/// A character slot of the scene, holding one CCharacter2 and a chara_no that starts at -1. The
/// slot's scene type is pushed into the character on assignment, and again on every SetType while a
/// character is held.
/// </summary>
public class CSceneCharacter : CSceneData
{
	private CCharacter2 Chara;
	
	public int	chara_no;
	
	public CSceneCharacter()
	{
		InitSceneData();
	}
	
	public CCharacter2 GetChara()
	{
		return Chara;
	}
	
	public override void SetType( SCN_TYPE type )
	{
		base.SetType( type );
		if(Chara)	Chara.SetScnType( type );
	}
	
	public scnRetCode AssignData(CCharacter2 chara, string name)
	{
		if((name == null) || (!chara))		return scnRetCode.ERROR;
		
		ResetAllStatus();
		
		Chara = chara;
		Name = name;
		SetStatus(SCN_ST.ASSIGN);
		
		Chara.SetScnType( GetType() );
		
		return(scnRetCode.SUCCESS);
	}
	
	public override void InitSceneData()
	{
		Chara = null;
		chara_no	= -1;
		base.InitSceneData();
	}
}
