// Buttons of the bank top menu.
public enum eBankPressBtn
{
	None,
	Deposit,
	Withdraw,
}
