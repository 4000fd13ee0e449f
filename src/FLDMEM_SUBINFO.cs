/// <summary>
/// Plain record of time, place ID and an NPC count with its NPC info array.
/// </summary>
public class FLDMEM_SUBINFO : CppClass
{
	public sbyte time;//天気
	public short place_id;//地形ＩＤ
	public short npc_num;//ＮＰＣの数
	public FIELD_NPC_BASEINFO[] pNpcInfo;

	public FLDMEM_SUBINFO()
	{
	}
};
