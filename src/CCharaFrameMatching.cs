/// <summary>
/// Holds source and destination frame arrays, a count and maximum ids; Initialize clears them all.
/// </summary>
public class CCharaFrameMatching : CppClass
{
	public int frame_num = 0;
	public int[] SrcFrame = null, DestFrame = null;
	public int max_src_id = 0;
	public int max_dest_id = 0;
		
	public CCharaFrameMatching ()
	{
		Initialize ();
	}
		
	public void Initialize ()
	{
		frame_num = 0;
		SrcFrame = DestFrame = null;
		max_src_id = max_dest_id = 0;
	}
}
