/*
 * Carries map names, guide character placement, and event sound and message state for a navigation
 * map.
 */
using UnityEngine;

public class GUIDMAP_INFO : CppClass {
	public string DQNowMapNameTop;
	public string DQNowMapName;
	public Vector3 guid_chr_pos;
	public sceVu0FVECTOR guid_chr_rot;
	public Vector3 black_dog_p;
	public string TitleInfoCFG;
	public int EventProg;
	public SND_ID		EventSPID;
	public BytePtr		EventSpAdr;
	public CDQMes		EventMes;
	public int			EventSeTime;
	/// <summary>
	/// Returns 384 when _o is true, otherwise 512.
	/// </summary>
	public static int CONV_NAVI_WIDE(bool _o) {
		return _o ? 384 : 512;
	}
	public int KidoStep() { return 0; }
};
