// A weapon effect read from wepinfo: its id and the compiled damage and added-effect scripts.
public class dq_Weapon_Effect : CppClass
{
	public int		ID;
	public BytePtr	bin_modify_dmg;
	public BytePtr	bin_add_const;
	public BytePtr	bin_add_saseru;
	public BytePtr	bin_add_mae_saseru;
	public BytePtr	bin_add_mp_heal;
	public BytePtr	bin_add_omake;
	public BytePtr	bin_add_hp_heal;
}
