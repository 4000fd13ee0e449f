/// <summary>
/// List entry for a spell that adds useable and adjustUsedMP to ListDataOne; Init resets them to
/// false and 0, Create returns an initialised entry, and DebugDump logs the spell name with both.
/// </summary>
public class ListMagicSpellOne : ListDataOne{
	public bool useable = false;
	public int  adjustUsedMP = 0;

	public ListMagicSpellOne()
	: base()
	{}

	public override void Init(){
		base.Init();

		useable = false;
		adjustUsedMP = 0;
	}

	public override void DebugDump(){
		UIDebug.Log("ListMagicSpellOne:" + MsgUtility.GetMagicName((ACTION_LIST_E)this.item_no) + "(" + 
		            this.item_no + "):" + this.itemType + ":" + this.adjustUsedMP + ":" + this.useable );
	}

	public static ListMagicSpellOne Create(){
		ListMagicSpellOne	item = new ListMagicSpellOne();
		item.Init();
		return item;
	}

}
