/// <summary>
/// Reads placed field NPC records through field_sub and derives move speed, item, bit number, move
/// type, animal type and width from them. Every lookup first needs the field map table and a loaded
/// background, and returns 0, 0f or -1 otherwise. The animal type comes from matching the record's
/// model_type against a small table, and the width is a per-type table indexed by that result.
/// </summary>
public static class place_animal
{
	private struct ANIMAL_INFO
	{
		public sbyte type;

		public short model_no;

		public ANIMAL_INFO(int t, int m)
		{
			this.type = (sbyte)t;
			this.model_no = (short)m;
		}
	}

	/// <summary>
	/// Pairs of animal type and model number; two models share type 4.
	/// </summary>
	private static place_animal.ANIMAL_INFO[] animal_no = new place_animal.ANIMAL_INFO[]
	{
		new place_animal.ANIMAL_INFO(1, 54),
		new place_animal.ANIMAL_INFO(2, 97),
		new place_animal.ANIMAL_INFO(5, 37),
		new place_animal.ANIMAL_INFO(3, 239),
		new place_animal.ANIMAL_INFO(4, 153),
		new place_animal.ANIMAL_INFO(4, 111),
		new place_animal.ANIMAL_INFO(6, 152)
	};

	public static float GetFieldNPCMoveSpeed(int unique_id)
	{
		if (field_sub.fldmap_table == null)
		{
			return 0f;
		}
		if (!dq_fieldmap.IsFieldLoadBG())
		{
			return 0f;
		}
		float num = 1f;
		FIELD_NPC_BASEINFO npcFieldInfo = field_sub.GetNpcFieldInfo(unique_id);
		if (npcFieldInfo)
		{
			// move_speed is read as a percentage: 100 gives 1 and a result of 5, while 50 gives
			// 0.5 and a result of 4. A missing record also yields 5.
			num = npcFieldInfo.move_speed / 100f;
		}
		return 4f + 2f * (num - 0.5f);
	}

	public static int GetFieldNPCGetBitNo(int unique_id)
	{
		if (field_sub.fldmap_table == null)
		{
			return -1;
		}
		if (!dq_fieldmap.IsFieldLoadBG())
		{
			return -1;
		}
		FIELD_NPC_BASEINFO npcFieldInfo = field_sub.GetNpcFieldInfo(unique_id);
		if (npcFieldInfo != null && npcFieldInfo.place_type != 0)
		{
			// Records with place_type 0 give -1; otherwise the result is the id shifted by -3100,
			// so id 3200 yields 100.
			return npcFieldInfo.unique_id + 500 - 3600;
		}
		return -1;
	}

	public static int GetFieldNPCGetItem(int unique_id)
	{
		if (field_sub.fldmap_table == null)
		{
			return 0;
		}
		if (!dq_fieldmap.IsFieldLoadBG())
		{
			return 0;
		}
		FIELD_NPC_BASEINFO npcFieldInfo = field_sub.GetNpcFieldInfo(unique_id);
		if (npcFieldInfo != null && npcFieldInfo.place_type != 0)
		{
			return npcFieldInfo.item_no;
		}
		return 0;
	}

	public static int GetFieldNPCAnimalType(int unique_id)
	{
		if (field_sub.fldmap_table == null)
		{
			return 0;
		}
		if (!dq_fieldmap.IsFieldLoadBG())
		{
			return 0;
		}
		FIELD_NPC_BASEINFO npcFieldInfo = field_sub.GetNpcFieldInfo(unique_id);
		if (npcFieldInfo && npcFieldInfo.place_type != 0)
		{
			// The first entry whose model number matches wins; no match gives 0.
			for (int i = 0; i < place_animal.animal_no.Length; i++)
			{
				place_animal.ANIMAL_INFO animalInfo = place_animal.animal_no[i];
				if (animalInfo.model_no == npcFieldInfo.model_type)
				{
					return animalInfo.type;
				}
			}
			return 0;
		}
		return 0;
	}

	public static float GetFieldNPCWidth(int unique_id)
	{
		if (field_sub.fldmap_table == null)
		{
			return 0f;
		}
		if (!dq_fieldmap.IsFieldLoadBG())
		{
			return 0f;
		}
		float[] array = new float[]
		{
			0f,
			12f,
			20f,
			10f,
			7.4f,
			7.4f,
			20f
		};
		// Types run from 0 to 6, matching the seven entries. Type 0 gives width 0 and type 2 gives
		// 20.
		return array[place_animal.GetFieldNPCAnimalType(unique_id)];
	}

	public static int GetPlacedNPCMoveType(int unique_id)
	{
		if (field_sub.fldmap_table == null)
		{
			return 0;
		}
		if (!dq_fieldmap.IsFieldLoadBG())
		{
			return 0;
		}
		FIELD_NPC_BASEINFO npcFieldInfo = field_sub.GetNpcFieldInfo(unique_id);
		if (npcFieldInfo)
		{
			return npcFieldInfo.move_type;
		}
		return 0;
	}
}
