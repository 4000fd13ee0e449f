using System.Collections.Generic;
using UnityEngine;

// Keeps a message (CMessage drawn through a UILabelMessageControl) for each label of a window,
// and sets the labels' texts from message numbers of the common message table.
public class LabelMsgDictionary
{
	private class LabelMsg
	{
		public UILabelMessageControl	ctrl;
		public CMessage					msg;
		public int						msgNo = -1;		// message shown (-1 : a plain string)
		public string					str;
		public bool						tagged;			// its text takes tag values: made again as they change
		public string					made;			// the text last made for the label
	}

	private Dictionary<UILabel, LabelMsg> dic = new Dictionary<UILabel, LabelMsg>();

	public void AddLabel(UILabel label)
	{
		if (dic.ContainsKey(label)) {
			return;
		}
		LabelMsg lm = new LabelMsg();
		lm.ctrl = new UILabelMessageControl();
		lm.ctrl.TargetLabel = label;
		lm.msg = new CMessage(lm.ctrl);
		lm.ctrl.Owner = lm.msg;
		lm.msg.SetBuff(MessageManager.GetCommonMsg());
		// a label of the prefab holds the number of its message
		int no;
		if (int.TryParse(label.text, out no)) {
			lm.msgNo = no;
		}
		else {
			lm.str = label.text;
		}
		lm.made = label.text;
		dic.Add(label, lm);
	}

	private LabelMsg Get(UILabel label)
	{
		if (!dic.ContainsKey(label)) {
			AddLabel(label);
		}
		return dic[label];
	}

	public CMessage GetMessage(UILabel label)
	{
		return Get(label).msg;
	}

	public void SetUseReplaceTag(UILabel label, bool use)
	{
		LabelMsg lm = Get(label);
		lm.ctrl.SetUseReplaceTag(use);
		lm.tagged = use;
	}

	public void SetText(UILabel label, int msgNo)
	{
		LabelMsg lm = Get(label);
		lm.msgNo = msgNo;
		lm.msg.MakeMesWin(msgNo);
		lm.made = label.text;
	}

	public void SetText(UILabel label, string str)
	{
		LabelMsg lm = Get(label);
		lm.msgNo = -1;
		lm.str = str;
		lm.msg.MakeMesWin(str);
		lm.made = label.text;
	}

	// (re)makes every label's text from its message number
	public void SetTextAuto()
	{
		foreach (UILabel label in dic.Keys) {
			SetTextAuto(label);
		}
	}

	public void SetTextAuto(UILabel label)
	{
		LabelMsg lm = Get(label);
		if (lm.msgNo >= 0) {
			lm.msg.MakeMesWin(lm.msgNo);
		}
		else if (lm.str != null) {
			lm.msg.MakeMesWin(lm.str);
		}
		lm.made = label.text;
	}

	public void StepMessage()
	{
		foreach (LabelMsg lm in dic.Values) {
			lm.msg.Step();
		}
	}

	// each frame: a label whose text takes tags, and that was not written since it was made, is made again with the tags
	// as they are now (a value set after its message), from the message its widget names (messageId), else its own
	public void DrawMessage()
	{
		foreach (KeyValuePair<UILabel, LabelMsg> p in dic) {
			if (p.Value.tagged && p.Key.text == p.Value.made) {
				p.Value.msgNo = (0 <= p.Key.messageId) ? p.Key.messageId : p.Value.msgNo;
				SetTextAuto(p.Key);
			}
			p.Value.msg.Draw();
		}
	}
}
