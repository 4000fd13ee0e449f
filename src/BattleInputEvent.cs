/// <summary>
/// Battle input handler that drops its enemy selection reference on destroy; both monster hit tests
/// report no selection.
/// </summary>
public class BattleInputEvent : GameInputEvent
{
	public const int SELECT_MONSTER_INVALID = -1;

	public EnemySelectManager enemySelectManager;

	protected override void OnDestroyInner()
	{
		enemySelectManager = null;
		base.OnDestroyInner();
	}

	public bool JudgePressMonster(out GROUP_ID groupId, out short groupListId)
	{
		groupId = GROUP_ID.NONE;
		groupListId = -1;
		return false;
	}

	public int JudgeTouchMonster(out GROUP_ID groupId, out short groupListId)
	{
		groupId = GROUP_ID.NONE;
		groupListId = -1;
		// Returns the SELECT_MONSTER_INVALID value with NONE and -1.
		return -1;
	}
}
