// The descriptions of the actions (spells, skills, items in battle), a message table numbered by
// action id, read in the current language.
public class ActionDescMsg
{
	private const string FILE_NAME = "meswin/actdesc.bin";

	private CMsgString[] mMsgTable;

	public void Load()
	{
		FileBytePtr data = new FileBytePtr();
		if (lang_func.LoadFile2_Lang(FILE_NAME, ref data)) {
			mMsgTable = MessageManager.SetBuff(data.bytes);
		}
	}

	public string GetString(ACTION_LIST_E actionId)
	{
		if (mMsgTable == null) {
			return null;
		}
		return CMsgString.GetStr(mMsgTable, (int)actionId);
	}
}
