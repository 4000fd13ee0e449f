// Battle info of the party members (PC): coffin state, battle weapon models and the added model parts.
public static class btl_pcinfo
{
	const int PC_MAX = 4;

	// One party member in battle.
	public class BTL_PC_INFO
	{
		public int			scene_id;
		public int			weapon_index;	// 0: 通常 1: 二刀・特殊剣
		public BytePtr		weapon_buf;

		// Above 0 while the member stands (0 or less: in a coffin).
		public int GetCoffinState()
		{
			BTL_CHARA_INFO info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
			if (!info) return 0;
			return info.GetHp();
		}

		public void LoadBGWeapon(mgCStack stack)
		{
			weapon_buf = stack.GetAddress();
		}

		public void ChangeWeapon(int index)
		{
			weapon_index = index;
		}

		public void BuildWeapon(dqCScene scene)
		{
			CCharacter2 chr = scene.GetCharacter(scene_id);
			if (chr != null) chr.Enable();
		}
	}

	public static BTL_PC_INFO[] btlPCInfo = NewPCInfo();
	static CBtlPCParts[] pc_parts = new CBtlPCParts[PC_MAX];

	static BTL_PC_INFO[] NewPCInfo()
	{
		BTL_PC_INFO[] tbl = new BTL_PC_INFO[PC_MAX];
		for (int i = 0; i < PC_MAX; i++) {
			tbl[i] = new BTL_PC_INFO();
			tbl[i].scene_id = i;
		}
		return tbl;
	}

	// Builds the added parts model of a member from its loaded data.
	public static void BtlPCAddPartsBuild(int unit_id, FileBytePtr data)
	{
		if (pc_parts[unit_id] == null) pc_parts[unit_id] = new CBtlPCParts();
		pc_parts[unit_id].Create(data, null);
	}

	public static void BtlPCAddPartsDelete(int unit_id)
	{
		if (pc_parts[unit_id] != null) pc_parts[unit_id].Delete();
	}
}
