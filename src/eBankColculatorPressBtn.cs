// Buttons of the bank calculator.
public enum eBankColculatorPressBtn
{
	None,
	Clear,
	Fix,
}
