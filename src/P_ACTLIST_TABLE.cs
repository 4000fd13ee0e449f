// 行動表示リストの表へのポインタ（データの中のオフセット）
// Points at one person's action display list table: the offset read from the menu data.
public class P_ACTLIST_TABLE
{
	public uint table_ofs;

	public void Load(ref BytePtr p)
	{
		this.table_ofs = p.GetUInt32();
	}
}
