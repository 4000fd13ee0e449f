/// <summary>
/// Holds a latched key flag and an analog slot. Update copies the pending request into flag and
/// clears it, so SetRequest(true) makes flag true for one Update only unless it is set again.
/// requestFunc then receives flag by ref and may override it. CPC_ANALOG_MAP.Init resets only
/// analog_id and leaves analog as it was.
/// </summary>
public class CPC_KEY_MAP : CppClass
{
	public bool flag;
	
	private bool request=false;

	public delegate void UpdateRequestDelegate( ref bool flg );
	public UpdateRequestDelegate requestFunc;
	
	public CPC_KEY_MAP()
	{
	}
	public void Init() {
		flag=false;
		request=false;
		requestFunc=null;
	}
	
	public void Update(){
		flag=request;
		request=false;
		if( requestFunc!=null ) {
			requestFunc.Invoke( ref flag );	
		}
	}
	
	public void SetRequest( bool sw ) {
		request=sw;
	}

};

public class CPC_ANALOG_MAP : CppClass
{
	public float analog;
	public int analog_id;
	
	
	public CPC_ANALOG_MAP()
	{
	}

	public void Init() {
		analog_id=0;	
	}
}
