/// <summary>
/// Ordered build request made of a world area, a fixed block count (-1 by default) and up to 25
/// block names. CopyFrom clones the name array, so later edits do not reach src.
/// </summary>
public class FIELD_ORDERBUILD_INFO : CppClass
{
	public const int		FIELD_EXT_MAPNAME_NUM	= 25;
	public FIELD_AREA		order_world_id;
	public int				numFixLoadMapBlock;			// -1は無視建ブロックの数
	public string[] name = new string[FIELD_EXT_MAPNAME_NUM];	// 建ブロック名

    public FIELD_ORDERBUILD_INFO()
    {
        order_world_id = FIELD_AREA.NONE;
        numFixLoadMapBlock = -1;
    }

    public void CopyFrom(FIELD_ORDERBUILD_INFO src)
	{
    	name = (string[])src.name.Clone();
		order_world_id = src.order_world_id;
		numFixLoadMapBlock = src.numFixLoadMapBlock;
	}
};
