// One record of the battle action table (btl_action_def): what an action does, to whom, and at what cost.
public class ACTION_DATA : CppClass
{
	public sbyte					actionType;			// 道具・呪文・特技
	public ACTION_EFFECT_E			effectType;			// 効果
	public ACTION_SUBEFFECT_E		subEffectType;		// 追加効果
	public ACTION_DAMAGE_E			damageType;			// ダメージの種類
	public TARGET_DIR				direction;			// 向き
	public TARGET_RANGE				range;				// 範囲
	public ACTION_RADIUS			actionRadius;		// 使える場所
	public MAGIC_SORT				magicSort;
	public MAGIC_TYPE				magicType;
	public ushort					priority;			// 行動順の優先度
	public short					usedMP;				// 消費ＭＰ
	public byte						specialSelect;
	public byte						tameBit;
	public byte[]					secondChk = new byte[3];	// かしこさ別の対象絞り込み
	public uint						effect_flags;
	public uint						misc_flags;
	public short[]					general_parameter = new short[4];

	/// <summary>
	/// Reads the fields in declaration order, and each Get advances rawData. Because the pointer is
	/// passed by ref, the caller's position ends just past this record, so the order and widths
	/// here must match the stored table exactly.
	/// </summary>
	public void Load(ref BytePtr rawData)
	{
		// The byte is cast to sbyte, so a stored value above 127 comes out negative.
		actionType		= (sbyte)rawData.GetByte();
		// There is no range check: a stored number that has no enum name is still cast into the
		// field as is.
		effectType		= (ACTION_EFFECT_E)rawData.GetInt16();
		subEffectType	= (ACTION_SUBEFFECT_E)rawData.GetInt16();
		damageType		= (ACTION_DAMAGE_E)rawData.GetInt16();
		direction		= (TARGET_DIR)rawData.GetByte();
		range			= (TARGET_RANGE)rawData.GetByte();
		actionRadius	= (ACTION_RADIUS)rawData.GetByte();
		magicSort		= (MAGIC_SORT)rawData.GetByte();
		magicType		= (MAGIC_TYPE)rawData.GetByte();
		priority		= rawData.GetUInt16();
		usedMP			= rawData.GetInt16();
		specialSelect	= rawData.GetByte();
		tameBit			= rawData.GetByte();
		rawData.GetByteArray(secondChk);
		effect_flags	= rawData.GetUInt32();
		misc_flags		= rawData.GetUInt32();
		rawData.GetInt16Array(general_parameter);
	}
}
