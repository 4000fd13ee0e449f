/// <summary>
/// Reads the level, advances the pointer once, then fills the five equipment and two item shorts
/// from p.
/// </summary>
public class INIT_USER_CONFIG
{
	public sbyte lv;

	public short[] equip = new short[5];

	public short[] item = new short[2];

	public void Load(ref BytePtr p)
	{
		this.lv = p.GetSByte();
		p++;
		p.GetInt16Array(this.equip);
		p.GetInt16Array(this.item);
	}
}
