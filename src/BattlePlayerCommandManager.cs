/// <summary>
/// Keeps command slots per party member, indexed by input stage, so callers can clear, copy and
/// read the not-set, inputting and decided commands.
/// </summary>
public class BattlePlayerCommandManager
{
	public enum InputMoves
	{
		NotSet,
		Inputing,
		Decide,
		Num
	}

	private BattlePlayerCommand[,] playerMovesExt;

	public void Init()
	{
		// Four party members by three stages; Num is only a count and gets no slot. Init must run
		// before any other call.
		playerMovesExt = new BattlePlayerCommand[4, 3];
		for (int i = 0; i < playerMovesExt.GetLength(0); i++)
		{
			for (int j = 0; j < playerMovesExt.GetLength(1); j++)
			{
				playerMovesExt[i, j] = new BattlePlayerCommand(i);
			}
		}
	}

	public void Clear(InputMoves moves)
	{
		for (int i = 0; i < playerMovesExt.GetLength(0); i++)
		{
			Clear(i, moves);
		}
	}

	public void Clear(int partyOrder, InputMoves moves)
	{
		playerMovesExt[partyOrder, (int)moves].Init(partyOrder, false);
	}

	public void Copy(int partyOrder, InputMoves src, InputMoves dest)
	{
		BattlePlayerCommand command = GetCommand(partyOrder, src);
		BattlePlayerCommand command2 = GetCommand(partyOrder, dest);
		command.Copy(command2);
	}

	public BattlePlayerCommand GetCommand(int partyOrder, InputMoves moves)
	{
		return playerMovesExt[partyOrder, (int)moves];
	}

	public bool IsDecide(int partyOrder)
	{
		// Index 2 is the Decide stage.
		return playerMovesExt[partyOrder, 2].isSetted;
	}
}
