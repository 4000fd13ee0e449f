// An armour effect read from arminfo: its id and the compiled damage, spell defence, counter and added scripts.
public class dq_Armor_Effect : CppClass
{
	public int		ID;
	public BytePtr	bin_modify_dmg;
	public BytePtr	bin_spell_def;
	public BytePtr	bin_counter;
	public BytePtr	bin_add;
}
