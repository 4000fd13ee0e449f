// Field menu window that picks the party member an item or spell is used on; it runs a PartySelect on its prefab.
using UnityEngine;

public class FieldMenuPartySelectWindow : GUIDelayWindow, IPartySelect
{
	private PartySelect partySelect;

	private BattleListResult result = new BattleListResult();

	// the list's description writer: the tool list hands it over before the window is first made (Init)
	private PartySelect.DescriptionDelegate descriptionSetMethod;
	public PartySelect.DescriptionDelegate DescriptionSetMethod
	{
		set {
			descriptionSetMethod = value;
			if (partySelect != null) partySelect.xDescriptionSetMethod = value;
		}
	}

	public override void Init()
	{
		base.Init();
		partySelect = new PartySelect(this);
		partySelect.iPartySelect = this;
		partySelect.xDescriptionSetMethod = descriptionSetMethod;
		partySelect.xInit(windowPrefabTag, windowPrefabTag.prefabChildList, result);
	}

	public void SetDecidePartyMemberMethod(DecideTargetPartyCharacter d)
	{
		partySelect.xSetDecidePartyMemberMethod(d);
	}

	public void SetAction(BattleCommand cmd, ACTION_LIST_E actionId, int optIndex = 0)
	{
		partySelect.xSetAction(cmd, actionId, optIndex);
	}

	public override void MoveWindow(bool sw)
	{
		partySelect.xMoveWindow(sw);
	}

	public override void MoveWindowAndDestroy()
	{
		partySelect.xTerm();
		base.MoveWindowAndDestroy();
	}

	// 選ばれたキャラ
	public BattleListResult GetResult()
	{
		return result;
	}

	private void ActiveItemCharcter()
	{
		partySelect.ActiveItemCharcter();
	}

	private void TwiceTapCharcter()
	{
		partySelect.TwiceTapCharcter();
	}

	private void Update()
	{
		if (partySelect != null) {
			partySelect.Update();
		}
	}

	#region IPartySelect

	public void SetLabelTextPartySelect(UILabel label, int msgNo)
	{
		SetLabelText(label, msgNo);
	}

	public void SetTagStringPartySelect(UILabel label, int no, string str, bool reCreate)
	{
		SetTagString(label, no, str, reCreate);
	}

	public void SetTagValuePartySelect(UILabel label, int no, int val, bool reCreate)
	{
		SetTagValue(label, no, val, reCreate);
	}

	#endregion
}
