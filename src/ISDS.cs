// Instructions of the NGUI debug script: no operation, end, wait on an operation, branch, conditional branch, send OnClick.
public enum ISDS
{
	NOP,
	END,
	WAIT,
	BRA,
	CBRA,
	SMC,
}
