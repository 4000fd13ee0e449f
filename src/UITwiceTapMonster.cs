using UnityEngine;

/// <summary>
/// Double-tap target that starts with no monster group (NONE, -1) and connects to its tap manager
/// in Start.
/// </summary>
public class UITwiceTapMonster : UITwiceTap
{
	public bool enableDispCollider = true;

	public GROUP_ID MonsterGroupId { get; set; }

	public short MonsterGroupListId { get; set; }

	private void Awake()
	{
		MonsterGroupId = GROUP_ID.NONE;
		MonsterGroupListId = -1;
	}

	private void Start()
	{
		GetTwiceTapManager();
	}
}
