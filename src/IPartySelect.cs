// The window that writes the HP/MP texts of the party select labels.
public interface IPartySelect
{
	void SetLabelTextPartySelect(UILabel label, int msgNo);
	void SetTagStringPartySelect(UILabel label, int no, string str, bool reCreate);
	void SetTagValuePartySelect(UILabel label, int no, int val, bool reCreate);
}
