// Type of a value on the script stack.
public enum SPI
{
	INT,
	FLOAT,
	STRING,
	FSTRING,
}
