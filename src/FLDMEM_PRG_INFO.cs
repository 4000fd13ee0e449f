/// <summary>
/// Plain record that pairs a pack name with a short sv_chk_vol value.
/// </summary>
public class FLDMEM_PRG_INFO : CppClass
{
	public string packname;
	public short sv_chk_vol;

	public FLDMEM_PRG_INFO()
	{
	}
};
