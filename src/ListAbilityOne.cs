/// <summary>
/// List entry for an ability that adds useable and adjustUsedMP to ListDataOne; Init resets them to
/// false and 0, Create returns an initialised entry, and DebugDump logs the ability name with both.
/// </summary>
public class ListAbilityOne : ListDataOne{
	public bool useable = false;
	public int  adjustUsedMP = 0;

	public ListAbilityOne()
	: base()
	{}

	public override void Init(){
		base.Init();

		useable = false;
		adjustUsedMP = 0;
	}

	public override void DebugDump(){
		UIDebug.Log("ListMagicSpellOne:" + MsgUtility.GetAbilityName((ACTION_LIST_E)this.item_no) + "(" + 
		            this.item_no + "):" + this.itemType + ":" + this.adjustUsedMP + ":" + this.useable );
	}

	public static ListAbilityOne Create(){
		ListAbilityOne	item = new ListAbilityOne();
		item.Init();
		return item;
	}

}
