// Ids of common messages that label buttons (the shop block starts at 63000).
public enum CommonMessageID
{
	BtnSell = 63002,		// うる
}
