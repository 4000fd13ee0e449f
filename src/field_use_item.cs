// State of an item used from the field menu: which memo the memo item opens.
public static class field_use_item
{
	// 開くメモの番号
	public static int morimemo = 0;
}
