/// <summary>
/// Holds one battle setup record: a tile identifier, the battle map ID, the player's starting angle
/// on that map, btl_lose_off, a battle type and two extra integers. The constructor sets the
/// defaults, and Memcpy copies every field, including both val entries, from another instance.
/// </summary>
public class EV_BTL_INFO_SET : CppClass, IMemcpy<EV_BTL_INFO_SET>
{
	public EV_BTL_INFO_SET ()
	{
		this.tile_no = EV_BTL.EV_BTL_SRAIM;
		this.map_no = -1;				//!< バトル用のマップID
		this.map_angle = 0.0f;				//!< バトル用のマップのプレイヤー初期角度
		this.btl_lose_off = 0;
		this.btl_type = EVBTL.EVBTL_EVENT;
		this.val [ 0 ] = 0;
		this.val [ 1 ] = 0;
	}
	
	public EV_BTL tile_no;
	public int map_no;	//!< バトル用のマップID
	public float map_angle;	//!< バトル用のマップのプレイヤー初期角度
	public int btl_lose_off;
	public EVBTL btl_type;
	public int[] val = new int[ 2 ];
	
	
	public void Memcpy (EV_BTL_INFO_SET src)
	{
		this.tile_no = src.tile_no;
		this.map_no = src.map_no;
		this.map_angle = src.map_angle;
		this.btl_lose_off = src.btl_lose_off;
		this.btl_type = src.btl_type;
		this.val [ 0 ] = src.val [ 0 ];
		this.val [ 1 ] = src.val [ 1 ];
	}
}
