/// <summary>
/// Describes one boot task: a type, two flags, a main value, an execute callback, an end-check
/// callback, three short values and embedded scene event data. The constructor calls Initialize to
/// zero everything. EventEqual compares every field, and CopyFrom fills this instance field by
/// field from another task.
/// </summary>
public class MAINCHECK_BOOTTASK : CppClass
{
	
	public MAINCHECK_BOOTTASK ()
	{
		this.Initialize ();
	}
	
	public void Initialize ()
	{
		this.type = 0;
		this.use_eventdata = false;
		this.not_del = false;
		this.main_val = 0;
		this.func_exe = null;
		this.func_endchck = null;
		this.val [ 0 ] = this.val [ 1 ] = this.val [ 2 ] = 0;
		this.evdata.Initialize ();
	}
	
	public bool EventEqual (MAINCHECK_BOOTTASK v)
	{
		// Delegates compare with ==, so two tasks match only when their callbacks have equal
		// invocation lists; evdata comparison is left to CSceneEventData.EventEqual.
		return this.type == v.type &&
		this.use_eventdata == v.use_eventdata &&
		this.not_del == v.not_del &&
		this.main_val == v.main_val &&
		this.func_exe == v.func_exe &&
		this.func_endchck == v.func_endchck &&
		this.val [ 0 ] == v.val [ 0 ] && this.val [ 1 ] == v.val [ 1 ] && this.val [ 2 ] == v.val [ 2 ] &&
		this.evdata.EventEqual (v.evdata);
	}
	
	public void CopyFrom (MAINCHECK_BOOTTASK src)
	{
		this.type = src.type;
		this.use_eventdata = src.use_eventdata;
		this.not_del = src.not_del;
		this.main_val = src.main_val;
		this.func_exe = src.func_exe;
		this.func_endchck = src.func_endchck;
		this.val [ 0 ] = src.val [ 0 ];
		this.val [ 1 ] = src.val [ 1 ];
		this.val [ 2 ] = src.val [ 2 ];
		// The val array and evdata object stay owned by this instance; only their contents are
		// taken from src.
		this.evdata.CopyFrom (src.evdata);
	}
	
	public sbyte type;
	public bool use_eventdata;
	public bool not_del;
	public int main_val;
	public MAINBOOT_FUNC func_exe;
	public MAINBOOT_ENDCHECKFUNC func_endchck;
	public short[] val = new short[3];
	public CSceneEventData evdata = new CSceneEventData ();
}
