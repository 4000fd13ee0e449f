// Command menu call modes: which command the menu was opened for.
public enum DQ_CMD
{
	DQ_CMD_OFF,
	DQ_CMD_CASINO_SHOP,
	DQ_CMD_SHOP,
	DQ_CMD_SHOP2,
	DQ_CMD_WORLD_MAP_EVENT,
	DQ_CMD_INN,
	DQ_CMD_CHURCH,
	DQ_CMD_BANK,
	DQ_CMD_COIN,
	DQ_CMD_STAFFROLL,
	DQ_CMD_BATTLELOAD,
}
