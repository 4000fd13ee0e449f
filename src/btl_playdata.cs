// Battle play state: the turn count and whether a recorded battle (or battle road battle) is being played.
public static class btl_playdata
{
	static int		current_turn;
	static bool		battle_play_mode = true;	// a battle is played out live (the AI decides each turn)
	static bool		battle_load_play_mode;

	public static int GetCurrentTurnCnt()
	{
		return current_turn;
	}

	public static bool IsBattlePlayMode()
	{
		return battle_play_mode;
	}

	public static bool IsBattleLoadPlayMode()
	{
		return battle_load_play_mode;
	}

	// Status id (bit number of the status flag) that an effect changes; -1 for none.
	public static int _get_chng_state_effecttype(ACTION_EFFECT_E effect_type)
	{
		switch (effect_type) {
		case ACTION_EFFECT_E.SOKUSHI:		return 1;
		case ACTION_EFFECT_E.NEMURI:		return 4;
		case ACTION_EFFECT_E.BAIKIRUTO:		return 9;
		case ACTION_EFFECT_E.TAMEKEI:		return 12;
		case ACTION_EFFECT_E.GUARD:			return 13;
		case ACTION_EFFECT_E.KONRAN:		return 18;
		case ACTION_EFFECT_E.DEFENCE_UP:
		case ACTION_EFFECT_E.DEFENCE_DOWN:	return 23;
		case ACTION_EFFECT_E.AGILITY_UP:
		case ACTION_EFFECT_E.AGILITY_DOWN:	return 24;
		}
		return -1;
	}
}
