// Next state that the shop controllers hand back to the shop screen (Create: the screen's own, until its windows are made).
public enum eShopUIStatus
{
	None,
	MsgElse,
	InitFin,
	LoadBuy,
	LoadSell,
	Create,
}
