using UnityEngine;

// The party members' AI around the turn: the commands each member's AI gave this battle, the check
// that last turn's order can be given again, and the AI's log.
public static class dq_player_ai
{
	public const int MEMBER_MAX = 4;
	public const int HISTORY_MAX = 8;
	private const int PLAYER_UNIT_ID_BASE = 1000;

	// what the AI had each member do this battle, newest last
	public class PLAYER_AI_PARAM
	{
		public ACTION_LIST_E[,] command_history = new ACTION_LIST_E[MEMBER_MAX, HISTORY_MAX];
		public int[] history_num = new int[MEMBER_MAX];

		public void InitBattle()
		{
			for (int i = 0; i < MEMBER_MAX; i++) {
				history_num[i] = 0;
			}
		}

		public void AddAICommandHistory(int member, ACTION_LIST_E actionId)
		{
			if (member < 0 || member >= MEMBER_MAX) return;
			if (history_num[member] == HISTORY_MAX) {
				for (int i = 1; i < HISTORY_MAX; i++) {
					command_history[member, i - 1] = command_history[member, i];
				}
				history_num[member]--;
			}
			command_history[member, history_num[member]++] = actionId;
		}
	}

	public static PLAYER_AI_PARAM PlayerAIParam = new PLAYER_AI_PARAM();

	public static void AI_PRINTF(string msg)
	{
		if (DebugDefs.BATTLE_LOG_OUT) {
			Debug.Log(msg);
		}
	}

	// Can the member at order do last turn's action again? A fallen target gives way to one of its
	// group, else to any monster. true: it can't (the member goes back to tactics).
	public static bool VerifyPreTurnAction(int order, ref ACTION_LIST_E actId, ref GROUP_ID targetGroupId, ref int targetGroupListId)
	{
		if (actId <= ACTION_LIST_E.NULL) return true;
		ACTION_DATA data = btl_act.bactGetActionData(actId);
		if (data == null) return true;
		BTL_CHARA_INFO own = dq_battle.btlChrMan.GetCharaInfoPtrUnitId(PLAYER_UNIT_ID_BASE + GUIUtility.GetUnitIDByOrder(order));
		if (own == null || data.usedMP > own.GetMp()) return true;
		if (data.direction != TARGET_DIR.ENEMY) return false;
		if (BattleUtility.IsLivingTargetMonster(targetGroupId, (short)targetGroupListId)) return false;
		BTL_CHARA_INFO other = null;
		foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetAliveMonsters()) {
			if (info.group_id == targetGroupId) {
				other = info;
				break;
			}
			if (other == null) other = info;
		}
		if (other == null) return true;
		targetGroupId = other.group_id;
		targetGroupListId = other.group_list_id;
		return false;
	}
}
