// Tests of the battle rules part: the action, weapon and armour effect tables read from bin_ext/.
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class BattleLogicTests
{
	static mgCStack NewStack(int units)
	{
		mgCStack stack = new mgCStack();
		stack.Init();
		stack.SetBuffer(new BytePtr(new byte[units * 16]), units);
		return stack;
	}

	// the steps of btl_act.LoadActionEffectData: bin_ext/ as the current folder, then each file into its loader
	static void LoadEffectFiles(mgCStack stack)
	{
		dq_action_effect.g_InitBtlActionEffect();
		@file.ChangeDir("bin_ext/");
		try {
			BytePtr buff = BytePtr.Null;
			int size;
			Assert.True(@file.LoadFileLocal("actinfo_2.txt", ref buff, out size));
			Assert.True(dq_action_effect.g_LoadBtlActionEffectFile(buff, size, stack));
			Assert.True(@file.LoadFileLocal("wepinfo.txt", ref buff, out size));
			Assert.True(dq_action_effect.g_LoadBtlWeaponEffectFile(buff, size, stack));
			Assert.True(@file.LoadFileLocal("arminfo.txt", ref buff, out size));
			Assert.True(dq_action_effect.g_LoadBtlArmorEffectFile(buff, size, stack));
		} finally {
			@file.ChangeDir(null);
		}
	}

	static string Script(BytePtr p) { return p.GetString(64); }

	[Fact]
	public void ActionEffectTables_LoadFromBinExtAndAreFoundById()
	{
		LoadEffectFiles(NewStack(256));

		Assert.Equal("1", dq_action_effect.GetActionEffectListRevision());
		dq_Action_Effect attack = dq_action_effect.g_pGetActionEffectID((ACTION_LIST_E)1);
		Assert.Equal(1, attack.ID);
		Assert.Equal("hit", Script(attack.bin_judgment));
		Assert.Equal("damage", Script(attack.bin_success));
		Assert.Equal("resist", Script(dq_action_effect.g_pGetActionEffectID((ACTION_LIST_E)9).bin_judgment));
		Assert.Equal("add 10", Script(dq_action_effect.g_pGetWeaponEffectID(3).bin_modify_dmg));
		Assert.Equal("mp 2", Script(dq_action_effect.g_pGetWeaponEffectID(7).bin_add_mp_heal));
		Assert.Equal("fire 50", Script(dq_action_effect.g_pGetArmorEffectID(4).bin_spell_def));
	}

	[Fact]
	public void ActionEffectTables_LookupsStepsAndScriptsMissingOrRefused()
	{
		mgCStack stack = NewStack(256);
		LoadEffectFiles(stack);

		// ids between, before and after the entries are not found; numbers past the count give nothing
		Assert.Null(dq_action_effect.g_pGetActionEffectID((ACTION_LIST_E)4));
		Assert.Null(dq_action_effect.g_pGetActionEffectID((ACTION_LIST_E)10));
		Assert.Null(dq_action_effect.g_pGetWeaponEffectID(4));
		Assert.Null(dq_action_effect.g_pGetArmorEffectID(1));
		Assert.Equal(5, dq_action_effect.g_pGetActionEffectNo(1).ID);
		Assert.Null(dq_action_effect.g_pGetActionEffectNo(3));
		Assert.Null(dq_action_effect.g_pGetActionEffectNo(-1));

		// a step with no script stays empty; each script takes whole 16-byte units of the stack
		dq_Action_Effect heal = dq_action_effect.g_pGetActionEffectID((ACTION_LIST_E)5);
		Assert.True(heal.bin_judgment.isNull);
		Assert.True(heal.bin_failure.isNull);
		dq_Action_Effect attack = dq_action_effect.g_pGetActionEffectID((ACTION_LIST_E)1);
		Assert.Equal(attack.bin_judgment.pos + 16, attack.bin_success.pos);
		Assert.Equal(256 - 8, stack.GetRemain());	// 5 action, 2 weapon and 1 armour scripts

		// no file or no stack: nothing is read
		Assert.False(dq_action_effect.g_LoadBtlActionEffectFile(BytePtr.Null, 0, stack));
		Assert.False(dq_action_effect.g_LoadBtlWeaponEffectFile(new BytePtr(new byte[1]), 1, null));

		// a script longer than the room left is refused and nothing is written
		BytePtr dest = new BytePtr(new byte[4]);
		Assert.Equal(0, btl_actspt.bactSptCompile("damage", ref dest, 4));
		Assert.Equal(0, dest.bytes[0]);
		Assert.Equal(4, btl_actspt.bactSptCompile("hit", ref dest, 4));
		Assert.Equal("hit", dest.GetString(4));
	}
}
