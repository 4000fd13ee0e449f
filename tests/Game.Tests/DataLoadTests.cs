// Tests of the first-commit record loaders: each reads its fields at the layout's offsets and leaves the pointer past the record.
using System;
using System.Text;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class DataLoadTests
{
	// bytes 0,1,2,... so a value read tells the offset it came from
	static byte[] Seq(int n) { var b = new byte[n]; for (int i = 0; i < n; i++) b[i] = (byte)i; return b; }
	static short I16(byte[] b, int o) { return BitConverter.ToInt16(b, o); }
	static ushort U16(byte[] b, int o) { return BitConverter.ToUInt16(b, o); }
	static int I32(byte[] b, int o) { return BitConverter.ToInt32(b, o); }
	/// <summary>
	/// Writes the ASCII bytes with no terminator, so the zeroed bytes after the text end the
	/// string.
	/// </summary>
	static void Put(byte[] b, int o, string s) { Encoding.ASCII.GetBytes(s).CopyTo(b, o); }

	[Fact]
	public void ActionTable_ReadsTablesAndSkipsItsPadding()
	{
		byte[] b = Seq(160);
		var p = new BytePtr(b);
		var t = new ACTION_TABLE();
		t.Load(ref p);
		// A one-byte table starting at offset 0: [15,3] lies at 15*4+3 = 63.
		Assert.Equal(63, t.aSpellEffective[15, 3]);
		// Floats follow at 64, seven to a row: [1,6] is float 13, at 64+13*4 = 116.
		Assert.Equal(BitConverter.ToSingle(b, 116), t.aTamePower[1, 6]);
		// 8 padding bytes lie between the tame powers and the defence table
		Assert.Equal(128, t.aSpellDefence[0][0]);
		// Rows of seven bytes from 128: [3][6] sits at 128+3*7+6 = 155.
		Assert.Equal(155, t.aSpellDefence[3][6]);
		Assert.Equal(160, p.pos);
	}

	[Fact]
	public void ActionDamage_ReadsNineWordsInOrder()
	{
		byte[] b = Seq(18);
		var p = new BytePtr(b);
		var d = new ACTION_DAMAGE();
		d.Load(ref p);
		// The fourth of the 16-bit words starts at 6, and the ninth at 16.
		Assert.Equal(U16(b, 6), d.wisdom_min);
		Assert.Equal(U16(b, 16), d.player_limit);
		Assert.Equal(18, p.pos);
	}

	[Fact]
	public void MonsterParamHeader_ReadsVersionBlockThenCounts()
	{
		byte[] b = Seq(80);
		// Zeroing the first 64 bytes gives each text field a terminator after the short strings
		// written into it.
		Array.Clear(b, 0, 64);
		Put(b, 0, "1.02");
		Put(b, 8, "2013/03/01");
		Put(b, 32, "MONS");
		var p = new BytePtr(b);
		var h = new BTL_MONSTER_PARAM_HEADER();
		h.Load(ref p);
		// CVersionInfo: 8 + 20 text bytes, then 4 more skipped
		Assert.Equal("1.02", h.VersionInfo.GetVersion());
		Assert.Equal("2013/03/01", h.VersionInfo.GetCreateTime());
		Assert.Equal("MONS", h.Version);
		// The counts begin at 64, right after the version text at 32, and table_offset is the
		// fourth 32-bit word.
		Assert.Equal(I32(b, 64), h.monster_num);
		Assert.Equal(I32(b, 76), h.table_offset);
		Assert.Equal(80, p.pos);
	}

	[Fact]
	public void EncountAreaCode_ReadsCodeNumAndOffset()
	{
		byte[] b = Seq(8);
		var p = new BytePtr(b);
		var e = new ENCOUNT_AREACODE_INFO();
		e.Load(ref p);
		// A 16-bit code fills bytes 0-1, so num starts at 2 and the 32-bit offset at 4.
		Assert.Equal(U16(b, 2), e.num);
		Assert.Equal(BitConverter.ToUInt32(b, 4), e.offset);
	}

	[Fact]
	public void InitUserConfig_SkipsTheByteAfterTheLevel()
	{
		byte[] b = Seq(16);
		var p = new BytePtr(b);
		var c = new INIT_USER_CONFIG();
		c.Load(ref p);
		// lv is byte 0, and byte 1 is passed over, so equip starts at 2.
		Assert.Equal(0, c.lv);
		Assert.Equal(I16(b, 2), c.equip[0]);
		Assert.Equal(I16(b, 14), c.item[1]);
		Assert.Equal(16, p.pos);
	}

	[Fact]
	public void WindParam_ReadsAmplitudeThenDirection()
	{
		// A zero buffer means that only the values put in it are non-zero.
		byte[] b = new byte[16];
		BitConverter.GetBytes(0.5f).CopyTo(b, 0);
		BitConverter.GetBytes(-1f).CopyTo(b, 8);
		var p = new BytePtr(b);
		var w = new MAP_DEF_WINDPARAM_SUB();
		w.Load(ref p);
		Assert.Equal(0.5f, w.amp);
		// dir is three floats from 4; only y, at 8, was set.
		Assert.Equal(new Vector3(0f, -1f, 0f), w.dir);
	}

	[Fact]
	public void ActTblMagicInfo_ReadsThreeWordsAndSkipsTwoBytes()
	{
		byte[] b = Seq(8);
		var p = new BytePtr(b);
		var m = new USER_ACTTBL_MAGIC_INFO();
		m.Load(ref p);
		// bit_no is the third 16-bit word, and the two bytes after it bring the pointer to 8.
		Assert.Equal(I16(b, 4), m.bit_no);
		Assert.Equal(8, p.pos);
	}

	[Fact]
	public void PlayerAIAction_ReadsIdFourBytesAndScore()
	{
		byte[] b = Seq(8);
		var p = new BytePtr(b);
		var a = new CPlayerAIAction();
		a.Load(ref p);
		// Byte 5 is the last of the four bytes after the 16-bit id.
		Assert.Equal(5, a.demerit);
		Assert.Equal(I16(b, 6), a.AllowScore);
	}

	[Fact]
	public void ItemListInfo_SkipsPaddingAndTheNameField()
	{
		byte[] b = Seq(48);
		var p = new BytePtr(b);
		var i = new ITEM_LIST_INFO();
		i.Load(ref p);
		Assert.Equal(I32(b, 4), i.money_buy);
		// A single byte at 12, and effective_value[5] reads byte 21, so that array starts at 16.
		Assert.Equal(12, i.equip_bit);
		Assert.Equal(21, i.effective_value[5]);
		Assert.Equal(I16(b, 28), i.action_id);
		Assert.Equal(U16(b, 40), i.sub_bit);
		Assert.Equal(I32(b, 44), i.money_sell);
		Assert.Equal(48, p.pos);
	}

	[Fact]
	public void LearnSkillInfo_ReadsEightBytes()
	{
		byte[] b = Seq(8);
		var p = new BytePtr(b);
		var s = new LEARN_SKILL_INFO();
		s.Load(ref p);
		Assert.Equal(I16(b, 4), s.action_id);
		Assert.Equal(7, s.para_val);
	}

	[Fact]
	public void WorldAreaInfo_ReadsFixedWidthNamesAndSkipsTheTail()
	{
		// Zero-filled, so each name stops at its own text instead of running into the next field.
		byte[] b = new byte[136];
		b[0] = 7;
		Put(b, 2, "pack");
		Put(b, 14, "scr");
		b[24] = 9;
		Put(b, 48, "light");
		b[78] = 3;
		Put(b, 80, "ctr");
		Put(b, 88, "lname");
		var p = new BytePtr(b);
		var w = new WORLD_AREA_INFO();
		w.Load(ref p);
		Assert.Equal(7, (int)w.area_id);
		// pack_name takes 12 bytes (2-13) and script_name 10 (14-23), which places sound_set_id at
		// 24.
		Assert.Equal("pack", w.pack_name);
		Assert.Equal("scr", w.script_name);
		Assert.Equal(9, w.sound_set_id);
		Assert.Equal("light", w.stay_light_file);
		Assert.Equal(3, w.grass_id[3]);
		Assert.Equal("ctr", w.center_area);
		Assert.Equal("lname", w.light_name);
		// The bytes after light_name at 88, up to 136, are read past without being checked.
		Assert.Equal(136, p.pos);
	}

	[Fact]
	public void BattleTable_ReadsNestedTablesAndOnePaddingByte()
	{
		byte[] b = Seq(408);
		var p = new BytePtr(b);
		var t = new BATTLE_TABLE();
		t.Load(ref p);
		Assert.Equal(U16(b, 28), t.aRecoveryHP[3].min);
		Assert.Equal(51, t.aThreatRate[1].result[1].no_reaction);
		Assert.Equal(U16(b, 200), t.aStepOutRate[4]);
		// [4,4] is the byte at 274, and byte 275 is the padding the loader skips.
		Assert.Equal(b[274], t.aTargetPlayerRate[4, 4]);
		// one byte after the target rates is skipped
		Assert.Equal(U16(b, 276), t.aStepOutLineGraph[0].param);
		// The last line-graph entry ends the 408-byte record.
		Assert.Equal(U16(b, 406), t.aMitoreruLineGraph[10].rate);
		Assert.Equal(408, p.pos);
	}

	[Fact]
	public void EncountTile_Reads64ByteRecordAndSpecialParty()
	{
		byte[] b = Seq(64);
		var p = new BytePtr(b);
		var t = new ENCOUNT_TILE();
		t.Load(ref p);
		Assert.Equal(6, t.time_band);
		// padding comes before unique_id
		Assert.Equal(BitConverter.ToUInt32(b, 12), t.unique_id);
		Assert.Equal(U16(b, 34), t.aMulti[4].iMonster);
		Assert.Equal(37, t.aSingle[0].iRange);
		Assert.Equal(57, t.aSpecial[0].iParty);
		Assert.Equal(64, p.pos);

		// A fresh pointer over the same bytes reads the special-party record from offset 0, apart
		// from the tile.
		p = new BytePtr(b);
		var sp = new ENCOUNT_SPECIAL_PARTY_INFO();
		sp.Load(ref p);
		Assert.Equal(U16(b, 12), sp.aGroup[3].iMonster);
		Assert.Equal(14, sp.aGroup[3].iRange);
		Assert.Equal(16, p.pos);
	}
}
