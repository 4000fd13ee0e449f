// Next state that the shop controllers hand back to the shop screen.
public enum eShopUIStatus
{
	None,
	MsgElse,
	InitFin,
	LoadBuy,
	LoadSell,
}
