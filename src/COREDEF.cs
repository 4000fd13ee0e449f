/*
 * Defines two small records. One is a main character's named node with three local matrices. The
 * other pairs an equipment type with a motion id.
 */
using UnityEngine;

public class MAINCHARA_INIT_MATRIX : CppClass
{
	/// <summary>
	/// 3つ
	/// </summary>
	public const int DQ_INIT_WEPFRAME_DEPTH = 3;

	public sbyte id;
	public string null_name;
	public Matrix4x4[] mat;

	public MAINCHARA_INIT_MATRIX( int id, string null_name )
	{
		// Casting to sbyte keeps only the low 8 bits, so ids outside -128..127 wrap. The same
		// holds for ext_mottid.
		this.id = (sbyte)id;
		this.null_name = null_name;
		this.mat = new Matrix4x4[ DQ_INIT_WEPFRAME_DEPTH ];			// ローカルマトリックス
	}
}

public class CHARA_WEP_COMBIINFO : CppClass
{
	public EQUIPTYPE wep_type;
	public sbyte ext_mottid;
    
    public CHARA_WEP_COMBIINFO(EQUIPTYPE wep, int ext)
    {
        wep_type = wep;
        ext_mottid = (sbyte)ext;
    }
}
