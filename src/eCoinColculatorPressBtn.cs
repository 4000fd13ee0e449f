// Buttons of the casino token calculator.
public enum eCoinColculatorPressBtn
{
	None,
	Clear,
	Fix,
}
