// Ids of system messages shown in shop lists.
public enum SystemMessageID
{
	ShopItemNoItem02 = 63060,	// 売れるものを　もっていない
}
