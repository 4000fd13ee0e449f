// Battle command data: the manager of the battle's command data (turns, team calls).
public static class battle_cmd
{
	public static CDQCmdBattleDataMan DQCmdBattleMan = new CDQCmdBattleDataMan();
}
