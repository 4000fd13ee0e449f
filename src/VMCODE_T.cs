// One instruction of the script machine: the operation and its two operands.
public class VMCODE_T
{
	public const int END	= 0;	// the program ends
	public const int PUSHI	= 1;	// push the integer a
	public const int PUSHF	= 2;	// push the float whose bits are a
	public const int PUSHS	= 3;	// push string a
	public const int PUSHV	= 4;	// push variable a
	public const int POPV	= 5;	// pop into variable a
	public const int POP	= 6;	// drop a values
	public const int CALL	= 7;	// call function a with the top b values as its arguments
	public const int JMP	= 8;	// go to a
	public const int JZ		= 9;	// pop; go to a when it is 0
	public const int ADD	= 10;	// pop two, push their sum
	public const int EQ		= 11;	// pop two, push 1 when they are equal
	public const int GOSUB	= 12;	// call the code at a
	public const int RET	= 13;	// return from GOSUB
	public const int WAIT	= 14;	// stop until the next frame

	public int	op;
	public int	a;
	public int	b;
}
