// What the game does after the command menu closes.
public enum DQ_CMDENDACT
{
	DQ_CMDENDACT_NONE,
	DQ_CMDENDACT_INN,
	DQ_CMDENDACT_GOTO_TITLE,
	DQ_CMDENDACT_TAMASHI,
	DQ_CMDENDACT_RULA,
}
