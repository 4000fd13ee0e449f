// One slot of the scene's tables (character, map, camera, sky, message): its name, type, status flags and active switch.
public class CSceneData : CppClass
{
	protected string	Name;
	protected SCN_TYPE	Type;
	protected SCN_ST	Status;
	protected bool		Active;

	public virtual void InitSceneData()
	{
		Name	= null;
		Type	= SCN_TYPE.NONE;
		Status	= SCN_ST.NONE;
		Active	= false;
	}

	public string GetName()				{ return Name; }
	public void SetName(string name)	{ Name = name; }

	public virtual void SetType(SCN_TYPE type)	{ Type = type; }
	public new SCN_TYPE GetType()				{ return Type; }

	public void SetStatus(SCN_ST st)	{ Status |= st; }
	public void ResetStatus(SCN_ST st)	{ Status &= ~st; }
	public SCN_ST GetStatus()			{ return Status; }
	public void ResetAllStatus()		{ Status = SCN_ST.NONE; }

	public void SetActive()		{ Active = true; }
	public void ResetActive()	{ Active = false; }
	public bool IsActive()		{ return Active; }

	// a slot is empty while nothing is loaded or assigned in it
	public bool IsEmpty()
	{
		return (Status & (SCN_ST.LOAD | SCN_ST.ASSIGN)) == 0;
	}
}
