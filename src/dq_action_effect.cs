/// <summary>
/// Builds three static tables of battle effects (action, weapon, armor) by running a tag-driven
/// script through CScriptInterpreter. Each g_Load…File resets its table, keeps the given stack and
/// wraps the run in bactSptCompileStart and bactSptCompileEnd. In the script, the *_NUM tag
/// allocates the buffer, the opening tag picks the slot at the current count, and the *_END tag
/// advances that count. Field tags compile text into stack space through compile_str, rounding
/// bytes up to 16-byte units (33 bytes take 3). ID lookups use a binary search, so IDs must appear
/// in ascending order.
/// </summary>
public static class dq_action_effect
{
	public const int ACTION_EFFECT_NAME_MAX = 32;

	public const int ACTION_EFFECT_JUDGMENT_MAX = 32;

	public const int ACTION_EFFECT_SUCCESS_MAX = 32;

	public const int ACTION_EFFECT_FAILURE_MAX = 32;

	public const int ACTION_EFFECT_ADD_ACTION_MAX = 32;

	public const int ACTION_EFFECT_ACTOR_EFFECT_MAX = 32;

	public static mgCStack ActionEffectStack;

	public static dq_Action_Effect[] ActionEffectBuf;

	public static dq_Action_Effect NowActionEffect;

	public static string act_eff_revision;

	public static int act_eff_num;

	public static SPI_TAG_PARAM[] search_tag;

	public static mgCStack WeaponEffectStack;

	public static dq_Weapon_Effect[] WeaponEffectBuf;

	public static dq_Weapon_Effect NowWeaponEffect;

	public static string weapon_eff_revision;

	public static int weapon_eff_num;

	public static SPI_TAG_PARAM[] weapon_search_tag;

	public static mgCStack ArmorEffectStack;

	public static dq_Armor_Effect[] ArmorEffectBuf;

	public static dq_Armor_Effect NowArmorEffect;

	public static string armor_eff_revision;

	public static int armor_eff_num;

	public static SPI_TAG_PARAM[] armor_search_tag;

	static dq_action_effect()
	{
		dq_action_effect.ActionEffectStack = null;
		dq_action_effect.ActionEffectBuf = null;
		dq_action_effect.NowActionEffect = null;
		dq_action_effect.act_eff_revision = string.Empty;
		dq_action_effect.search_tag = new SPI_TAG_PARAM[]
		{
			new SPI_TAG_PARAM("ACTION_EFFECT", new SPI_FUNC(dq_action_effect._TAG_ACTION_EFFECT)),
			new SPI_TAG_PARAM("NAME", new SPI_FUNC(dq_action_effect._TAG_NAME)),
			new SPI_TAG_PARAM("JUDGMENT", new SPI_FUNC(dq_action_effect._TAG_JUDGMENT)),
			new SPI_TAG_PARAM("SUCCESS", new SPI_FUNC(dq_action_effect._TAG_SUCCESS)),
			new SPI_TAG_PARAM("FAILURE", new SPI_FUNC(dq_action_effect._TAG_FAILURE)),
			new SPI_TAG_PARAM("ADD_ACTION", new SPI_FUNC(dq_action_effect._TAG_ADD_ACTION)),
			new SPI_TAG_PARAM("ACTOR_EFFECT", new SPI_FUNC(dq_action_effect._TAG_ACTOR_EFFECT)),
			new SPI_TAG_PARAM("ACTION_EFFECT_END", new SPI_FUNC(dq_action_effect._TAG_ACTION_EFFECT_END)),
			new SPI_TAG_PARAM("ACTION_EFFECT_NUM", new SPI_FUNC(dq_action_effect._TAG_ACTION_EFFECT_NUM)),
			new SPI_TAG_PARAM("REVISION", new SPI_FUNC(dq_action_effect._TAG_REVISION))
		};
		dq_action_effect.WeaponEffectStack = null;
		dq_action_effect.WeaponEffectBuf = null;
		dq_action_effect.NowWeaponEffect = null;
		dq_action_effect.weapon_eff_revision = string.Empty;
		dq_action_effect.weapon_search_tag = new SPI_TAG_PARAM[]
		{
			new SPI_TAG_PARAM("WEAPON_EFFECT", new SPI_FUNC(dq_action_effect._W_WEAPON_EFFECT)),
			new SPI_TAG_PARAM("NAME", new SPI_FUNC(dq_action_effect._W_NAME)),
			new SPI_TAG_PARAM("DAMAGE", new SPI_FUNC(dq_action_effect._W_DAMAGE)),
			new SPI_TAG_PARAM("DMG_CONST", new SPI_FUNC(dq_action_effect._W_DMG_CONST)),
			new SPI_TAG_PARAM("MAE_SASERU", new SPI_FUNC(dq_action_effect._W_MAE_SASERU)),
			new SPI_TAG_PARAM("SASERU", new SPI_FUNC(dq_action_effect._W_SASERU)),
			new SPI_TAG_PARAM("MP_HEAL", new SPI_FUNC(dq_action_effect._W_MP_HEAL)),
			new SPI_TAG_PARAM("OMAKE", new SPI_FUNC(dq_action_effect._W_OMAKE)),
			new SPI_TAG_PARAM("HP_HEAL", new SPI_FUNC(dq_action_effect._W_HP_HEAL)),
			new SPI_TAG_PARAM("WEAPON_EFFECT_END", new SPI_FUNC(dq_action_effect._W_WEAPON_EFFECT_END)),
			new SPI_TAG_PARAM("WEAPON_EFFECT_NUM", new SPI_FUNC(dq_action_effect._W_WEAPON_EFFECT_NUM)),
			new SPI_TAG_PARAM("REVISION", new SPI_FUNC(dq_action_effect._W_REVISION))
		};
		dq_action_effect.ArmorEffectStack = null;
		dq_action_effect.ArmorEffectBuf = null;
		dq_action_effect.NowArmorEffect = null;
		dq_action_effect.armor_eff_revision = string.Empty;
		dq_action_effect.armor_search_tag = new SPI_TAG_PARAM[]
		{
			new SPI_TAG_PARAM("ARMOR_EFFECT", new SPI_FUNC(dq_action_effect._A_ARMOR_EFFECT)),
			new SPI_TAG_PARAM("NAME", new SPI_FUNC(dq_action_effect._A_NAME)),
			new SPI_TAG_PARAM("DAMAGE", new SPI_FUNC(dq_action_effect._A_DAMAGE)),
			new SPI_TAG_PARAM("SPELLDEF", new SPI_FUNC(dq_action_effect._A_SPELLDEF)),
			new SPI_TAG_PARAM("COUNTER", new SPI_FUNC(dq_action_effect._A_COUNTER)),
			new SPI_TAG_PARAM("ADD", new SPI_FUNC(dq_action_effect._A_ADD)),
			new SPI_TAG_PARAM("ARMOR_EFFECT_END", new SPI_FUNC(dq_action_effect._A_ARMOR_EFFECT_END)),
			new SPI_TAG_PARAM("ARMOR_EFFECT_NUM", new SPI_FUNC(dq_action_effect._A_ARMOR_EFFECT_NUM)),
			new SPI_TAG_PARAM("REVISION", new SPI_FUNC(dq_action_effect._A_REVISION))
		};
	}

	public static BytePtr compile_str(string str, mgCStack stack)
	{
		if (string.IsNullOrEmpty(str))
		{
			return BytePtr.Null;
		}
		BytePtr address = stack.GetAddress();
		int size = stack.GetRemain() * 16;
		BytePtr dest = address;
		int num = btl_actspt.bactSptCompile(str, ref dest, size);
		if (num % 16 != 0)
		{
			num = num / 16 + 1;
		}
		else
		{
			num /= 16;
		}
		stack.Alloc(num);
		return address;
	}

	public static int _TAG_ACTION_EFFECT(SPI_STACK st, int n)
	{
		if (dq_action_effect.ActionEffectBuf != null)
		{
			dq_action_effect.NowActionEffect = dq_action_effect.ActionEffectBuf[dq_action_effect.act_eff_num];
			dq_action_effect.NowActionEffect.ID = strinput.spiGetStackInt(st++);
			return 1;
		}
		return 0;
	}

	public static int _TAG_NAME(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowActionEffect)
		{
			return 0;
		}
		string text = strinput.spiGetStackString(st++);
		return 1;
	}

	public static int _TAG_JUDGMENT(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowActionEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowActionEffect.bin_judgment = dq_action_effect.compile_str(str, dq_action_effect.ActionEffectStack);
		return 1;
	}

	public static int _TAG_SUCCESS(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowActionEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowActionEffect.bin_success = dq_action_effect.compile_str(str, dq_action_effect.ActionEffectStack);
		return 1;
	}

	public static int _TAG_FAILURE(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowActionEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowActionEffect.bin_failure = dq_action_effect.compile_str(str, dq_action_effect.ActionEffectStack);
		return 1;
	}

	public static int _TAG_ADD_ACTION(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowActionEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowActionEffect.bin_add_action = dq_action_effect.compile_str(str, dq_action_effect.ActionEffectStack);
		return 1;
	}

	public static int _TAG_ACTOR_EFFECT(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowActionEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowActionEffect.bin_actor_effect = dq_action_effect.compile_str(str, dq_action_effect.ActionEffectStack);
		return 1;
	}

	public static int _TAG_ACTION_EFFECT_END(SPI_STACK st, int n)
	{
		dq_action_effect.act_eff_num++;
		return 1;
	}

	public static int _TAG_ACTION_EFFECT_NUM(SPI_STACK st, int n)
	{
		int num = strinput.spiGetStackInt(st++);
		dq_action_effect.ActionEffectBuf = mg_memory.NEW_TABLE<dq_Action_Effect>(null, num);
		if (dq_action_effect.ActionEffectBuf == null)
		{
			return 0;
		}
		return 1;
	}

	public static int _TAG_REVISION(SPI_STACK st, int n)
	{
		dq_action_effect.act_eff_revision = strinput.spiGetStackString(st++);
		return 1;
	}

	public static bool g_LoadBtlActionEffectFile(BytePtr buff, int size, mgCStack stack)
	{
		if (!buff)
		{
			return false;
		}
		if (!stack)
		{
			return false;
		}
		BytePtr src_buff = buff;
		CScriptInterpreter cscriptInterpreter = new CScriptInterpreter();
		dq_action_effect.ActionEffectStack = stack;
		dq_action_effect.ActionEffectBuf = null;
		dq_action_effect.NowActionEffect = null;
		dq_action_effect.act_eff_num = 0;
		dq_action_effect.act_eff_revision = string.Empty;
		btl_actspt.bactSptCompileStart();
		cscriptInterpreter.SetTag(dq_action_effect.search_tag);
		cscriptInterpreter.SetScript(src_buff, size);
		cscriptInterpreter.Run();
		btl_actspt.bactSptCompileEnd();
		return true;
	}

	public static dq_Action_Effect g_pGetActionEffectNo(int No)
	{
		if (dq_action_effect.ActionEffectBuf == null)
		{
			return null;
		}
		if (No < 0 || dq_action_effect.act_eff_num <= No)
		{
			return null;
		}
		return dq_action_effect.ActionEffectBuf[No];
	}

	public static dq_Action_Effect g_pGetActionEffectID(ACTION_LIST_E ID)
	{
		int num = 0;
		int i = dq_action_effect.act_eff_num - 1;
		while (num < i)
		{
			int num2 = (num + i) / 2;
			dq_Action_Effect dq_Action_Effect = dq_action_effect.g_pGetActionEffectNo(num2);
			if ((int)ID > dq_Action_Effect.ID)
			{
				num = num2 + 1;
			}
			else
			{
				i = num2;
			}
		}
		dq_Action_Effect dq_Action_Effect2 = dq_action_effect.g_pGetActionEffectNo(num);
		if (dq_Action_Effect2 && dq_Action_Effect2.ID == (int)ID)
		{
			return dq_Action_Effect2;
		}
		return null;
	}

	public static string GetActionEffectListRevision()
	{
		return dq_action_effect.act_eff_revision;
	}

	public static int _W_WEAPON_EFFECT(SPI_STACK st, int n)
	{
		dq_action_effect.NowWeaponEffect = dq_action_effect.WeaponEffectBuf[dq_action_effect.weapon_eff_num];
		dq_action_effect.NowWeaponEffect.ID = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int _W_NAME(SPI_STACK st, int n)
	{
		if (dq_action_effect.NowWeaponEffect == null)
		{
			return 0;
		}
		string text = strinput.spiGetStackString(st++);
		return 1;
	}

	public static int _W_DAMAGE(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowWeaponEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowWeaponEffect.bin_modify_dmg = dq_action_effect.compile_str(str, dq_action_effect.WeaponEffectStack);
		return 1;
	}

	public static int _W_DMG_CONST(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowWeaponEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowWeaponEffect.bin_add_const = dq_action_effect.compile_str(str, dq_action_effect.WeaponEffectStack);
		return 1;
	}

	public static int _W_SASERU(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowWeaponEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowWeaponEffect.bin_add_saseru = dq_action_effect.compile_str(str, dq_action_effect.WeaponEffectStack);
		return 1;
	}

	public static int _W_MAE_SASERU(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowWeaponEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowWeaponEffect.bin_add_mae_saseru = dq_action_effect.compile_str(str, dq_action_effect.WeaponEffectStack);
		return 1;
	}

	public static int _W_MP_HEAL(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowWeaponEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowWeaponEffect.bin_add_mp_heal = dq_action_effect.compile_str(str, dq_action_effect.WeaponEffectStack);
		return 1;
	}

	public static int _W_OMAKE(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowWeaponEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowWeaponEffect.bin_add_omake = dq_action_effect.compile_str(str, dq_action_effect.WeaponEffectStack);
		return 1;
	}

	public static int _W_HP_HEAL(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowWeaponEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowWeaponEffect.bin_add_hp_heal = dq_action_effect.compile_str(str, dq_action_effect.WeaponEffectStack);
		return 1;
	}

	public static int _W_WEAPON_EFFECT_END(SPI_STACK st, int n)
	{
		dq_action_effect.weapon_eff_num++;
		return 1;
	}

	public static int _W_WEAPON_EFFECT_NUM(SPI_STACK st, int n)
	{
		int num = strinput.spiGetStackInt(st++);
		dq_action_effect.WeaponEffectBuf = mg_memory.NEW_TABLE<dq_Weapon_Effect>(null, num);
		if (dq_action_effect.WeaponEffectBuf == null)
		{
			return 0;
		}
		return 1;
	}

	public static int _W_REVISION(SPI_STACK st, int n)
	{
		dq_action_effect.weapon_eff_revision = strinput.spiGetStackString(st++);
		return 1;
	}

	public static bool g_LoadBtlWeaponEffectFile(BytePtr buff, int size, mgCStack stack)
	{
		if (!buff)
		{
			return false;
		}
		if (!stack)
		{
			return false;
		}
		BytePtr src_buff = buff;
		CScriptInterpreter cscriptInterpreter = new CScriptInterpreter();
		dq_action_effect.WeaponEffectStack = stack;
		dq_action_effect.WeaponEffectBuf = null;
		dq_action_effect.NowWeaponEffect = null;
		dq_action_effect.weapon_eff_num = 0;
		dq_action_effect.weapon_eff_revision = string.Empty;
		btl_actspt.bactSptCompileStart();
		cscriptInterpreter.SetTag(dq_action_effect.weapon_search_tag);
		cscriptInterpreter.SetScript(src_buff, size);
		cscriptInterpreter.Run();
		btl_actspt.bactSptCompileEnd();
		return true;
	}

	public static string GetWeaponEffectListRevision()
	{
		return dq_action_effect.weapon_eff_revision;
	}

	public static dq_Weapon_Effect g_pGetWeaponEffectNo(int No)
	{
		if (dq_action_effect.WeaponEffectBuf == null)
		{
			return null;
		}
		if (No < 0 || dq_action_effect.weapon_eff_num <= No)
		{
			return null;
		}
		return dq_action_effect.WeaponEffectBuf[No];
	}

	public static dq_Weapon_Effect g_pGetWeaponEffectID(int ID)
	{
		int num = 0;
		int i = dq_action_effect.weapon_eff_num - 1;
		while (num < i)
		{
			int num2 = (num + i) / 2;
			dq_Weapon_Effect dq_Weapon_Effect = dq_action_effect.g_pGetWeaponEffectNo(num2);
			if (ID > dq_Weapon_Effect.ID)
			{
				num = num2 + 1;
			}
			else
			{
				i = num2;
			}
		}
		dq_Weapon_Effect dq_Weapon_Effect2 = dq_action_effect.g_pGetWeaponEffectNo(num);
		if (dq_Weapon_Effect2 && dq_Weapon_Effect2.ID == ID)
		{
			return dq_Weapon_Effect2;
		}
		return null;
	}

	public static int _A_ARMOR_EFFECT(SPI_STACK st, int n)
	{
		dq_action_effect.NowArmorEffect = dq_action_effect.ArmorEffectBuf[dq_action_effect.armor_eff_num];
		dq_action_effect.NowArmorEffect.ID = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int _A_NAME(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowArmorEffect)
		{
			return 0;
		}
		string text = strinput.spiGetStackString(st++);
		return 1;
	}

	public static int _A_DAMAGE(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowArmorEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowArmorEffect.bin_modify_dmg = dq_action_effect.compile_str(str, dq_action_effect.ArmorEffectStack);
		return 1;
	}

	public static int _A_SPELLDEF(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowArmorEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowArmorEffect.bin_spell_def = dq_action_effect.compile_str(str, dq_action_effect.ArmorEffectStack);
		return 1;
	}

	public static int _A_COUNTER(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowArmorEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowArmorEffect.bin_counter = dq_action_effect.compile_str(str, dq_action_effect.ArmorEffectStack);
		return 1;
	}

	public static int _A_ADD(SPI_STACK st, int n)
	{
		if (!dq_action_effect.NowArmorEffect)
		{
			return 0;
		}
		string str = strinput.spiGetStackString(st++);
		dq_action_effect.NowArmorEffect.bin_add = dq_action_effect.compile_str(str, dq_action_effect.ArmorEffectStack);
		return 1;
	}

	public static int _A_ARMOR_EFFECT_END(SPI_STACK st, int n)
	{
		dq_action_effect.armor_eff_num++;
		return 1;
	}

	public static int _A_ARMOR_EFFECT_NUM(SPI_STACK st, int n)
	{
		int num = strinput.spiGetStackInt(st++);
		dq_action_effect.ArmorEffectBuf = mg_memory.NEW_TABLE<dq_Armor_Effect>(null, num);
		if (dq_action_effect.ArmorEffectBuf == null)
		{
			return 0;
		}
		return 1;
	}

	public static int _A_REVISION(SPI_STACK st, int n)
	{
		dq_action_effect.armor_eff_revision = strinput.spiGetStackString(st++);
		return 1;
	}

	public static bool g_LoadBtlArmorEffectFile(BytePtr buff, int size, mgCStack stack)
	{
		if (!buff)
		{
			return false;
		}
		if (!stack)
		{
			return false;
		}
		BytePtr src_buff = buff;
		CScriptInterpreter cscriptInterpreter = new CScriptInterpreter();
		dq_action_effect.ArmorEffectStack = stack;
		dq_action_effect.ArmorEffectBuf = null;
		dq_action_effect.NowArmorEffect = null;
		dq_action_effect.armor_eff_num = 0;
		dq_action_effect.armor_eff_revision = string.Empty;
		btl_actspt.bactSptCompileStart();
		cscriptInterpreter.SetTag(dq_action_effect.armor_search_tag);
		cscriptInterpreter.SetScript(src_buff, size);
		cscriptInterpreter.Run();
		btl_actspt.bactSptCompileEnd();
		return true;
	}

	public static dq_Armor_Effect g_pGetArmorEffectNo(int No)
	{
		if (dq_action_effect.ArmorEffectBuf == null)
		{
			return null;
		}
		if (No < 0 || dq_action_effect.armor_eff_num <= No)
		{
			return null;
		}
		return dq_action_effect.ArmorEffectBuf[No];
	}

	public static dq_Armor_Effect g_pGetArmorEffectID(int ID)
	{
		int num = 0;
		int i = dq_action_effect.armor_eff_num - 1;
		while (num < i)
		{
			int num2 = (num + i) / 2;
			dq_Armor_Effect dq_Armor_Effect = dq_action_effect.g_pGetArmorEffectNo(num2);
			if (ID > dq_Armor_Effect.ID)
			{
				num = num2 + 1;
			}
			else
			{
				i = num2;
			}
		}
		dq_Armor_Effect dq_Armor_Effect2 = dq_action_effect.g_pGetArmorEffectNo(num);
		if (dq_Armor_Effect2 && dq_Armor_Effect2.ID == ID)
		{
			return dq_Armor_Effect2;
		}
		return null;
	}

	public static string GetArmorEffectListRevision()
	{
		return dq_action_effect.armor_eff_revision;
	}

	public static void g_InitBtlActionEffect()
	{
		dq_action_effect.ActionEffectBuf = null;
		dq_action_effect.act_eff_num = 0;
		dq_action_effect.WeaponEffectBuf = null;
		dq_action_effect.weapon_eff_num = 0;
		dq_action_effect.ArmorEffectBuf = null;
		dq_action_effect.armor_eff_num = 0;
	}
}
