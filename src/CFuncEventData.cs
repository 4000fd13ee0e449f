// Event data of a function point: event type bits, number and string, and the touch event string and id.
public class CFuncEventData : CFuncData
{
	public EventTypeFlag	type;
	public int				no;
	public string			str;
	public string			funceventstr;
	public int				funceventstr_id;

	public CFuncEventData()
	{
		Initialize();
	}
	public void Initialize()
	{
		type=0;
		no=0;
		str=string.Empty;
		funceventstr=string.Empty;
		funceventstr_id=0;
	}
	public bool EventEqual(CFuncEventData v)
	{
		return(
			type==v.type&&
			no==v.no&&
			str==v.str&&
			funceventstr==v.funceventstr&&
			funceventstr_id==v.funceventstr_id
		);
	}
}
