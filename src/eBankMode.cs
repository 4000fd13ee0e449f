// What the bank calculator is used for.
public enum eBankMode
{
	Deposit,
	Withdraw,
}
