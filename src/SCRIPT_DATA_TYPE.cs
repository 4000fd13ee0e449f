// Type of a value on the script stack.
public enum SCRIPT_DATA_TYPE
{
	TYPE_INT,
	TYPE_FLOAT,
	TYPE_STR,
}
