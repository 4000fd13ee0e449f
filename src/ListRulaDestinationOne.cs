/// <summary>
/// List entry with no extra fields; Create returns an initialised entry, and DebugDump looks up
/// item_no with GetRulaMapTitle and logs "Unknown" when that returns null.
/// </summary>
public class ListRulaDestinationOne : ListDataOne{
	public ListRulaDestinationOne()
	: base()
	{}

	public override void Init(){
		base.Init();
	}

	public override void DebugDump(){
		string    name = MagicSpellUtility.GetRulaMapTitle(this.item_no);
		if(name == null){
			name = "Unknown";
		}
		UIDebug.Log("ListRulaDestinationOne:" + name + "(" + 
		            this.item_no + "):" + this.itemType + ":" + this.optValue + ":" + this.optIndex );
	}

	public static ListRulaDestinationOne Create(){
		ListRulaDestinationOne	item = new ListRulaDestinationOne();
		item.Init();
		return item;
	}
}
