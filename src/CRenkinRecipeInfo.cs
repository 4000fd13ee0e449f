/*
 * Alchemy recipe table, made of a version record and a header holding the recipe count and array,
 * with lookups by ingredients and by recipe number. GetCreationItem finds the first recipe whose
 * ingredients exactly match two or three given items, in any order. GetCandidateRecipe lists the
 * known recipes that contain every item given so far. GetRecipeInfo finds a recipe by its number
 * and reports its position.
 */
using System;

/// <summary>
/// Alchemy recipe
/// </summary>
public class CRenkinRecipeInfo : CppClass
{
	public CVersionInfo m_verinfo;
	public DQ_RECIPE_INFO_HEADER m_header;

	/// <summary>
	/// Get version information
	/// </summary>
	/// <returns>Version Information Class</returns>
	public CVersionInfo GetVersionInfo()
	{
		return m_verinfo;
	}

	/// <summary>
	/// item_num is expected to be 2 or 3, and item is read at indices 0 to 2 whatever item_num is,
	/// so it needs at least three entries. Example: a recipe with materials {5,7,0} and items {7,5}
	/// with item_num 2. Material 5 matches item[1], material 7 matches item[0], so this recipe is
	/// returned.
	/// </summary>
	public DQ_RECIPE_INFO GetCreationItem(int[] item, int item_num)
	{
		DQ_RECIPE_INFO[] recipe_list = m_header.dat;
		int recipe_list_num = m_header.num;

		// Bool of existence of match
		bool comp = false;

		// Matching existence level
		bool[] mat_lv = new bool[3] { false, false, false };

		int ii;
		for (ii = 0; ii < recipe_list_num; ii++)
		{
			// Ingredient items may not be empty
			if (recipe_list[ii].material[0] == 0)
			{
				continue;
			}

			if (recipe_list[ii].material[1] == 0)
			{
				continue;
			}

			// If 3 ingredients are not Material3 == 0
			if (item_num == 3 &&
				recipe_list[ii].material[2] == 0)
			{
				continue;
			}
			if (item_num == 2 &&
				recipe_list[ii].material[2] != 0)
			{
				continue;
			}

			// Match Check
			comp = true;

			// The flags are cleared for each recipe so that one given item cannot satisfy two
			// materials of the same recipe.
			mat_lv[0] = mat_lv[1] = mat_lv[2] = false;

			for (int jj = 0; jj < item_num; jj++)
			{
				// Material3 does not often be specified so end check
				if (recipe_list[ii].material[jj] == 0)
				{
					break;
				}

				int kk;
				for (kk = 0; kk < 3; kk++)
				{
					// Skip 2 checks of the same person level
					if (mat_lv[kk])
					{
						continue;
					}

					// The material is compared with every unused item slot rather than with
					// item[jj], which is why the order of the given items does not matter.
					if (recipe_list[ii].material[jj] == item[kk])
					{
						mat_lv[kk] = true;
						break;
					}
				}

				// Formula mismatch (if there are no new matched ingredients)
				if (kk == 3)
				{
					comp = false;
					break;
				}
			}

			// If there is a full match then fall out of the loop
			if (comp)
			{
				// Breaking here keeps ii on the matched recipe for the checks after the loop.
				break;
			}
		}

		// A matched recipe without a resulting item does not count
		if (comp && recipe_list[ii].item == 0)
		{
			comp = false;
		}

		if (comp)
		{
			return m_header.dat[ii];
		}

		return null;
	}

	/// <summary>
	/// candidate must have room for every qualifying recipe, and the count written is returned. A
	/// known recipe qualifies when each of the first item_num items takes a distinct material slot.
	/// For example, items {5,5} need a recipe with two slots of 5, and item_num 0 lists nothing.
	/// </summary>
	public int GetCandidateRecipe(int[] candidate, int[] item, int item_num)
	{
		DQ_RECIPE_INFO[] recipe_list = m_header.dat;
		int recipe_list_num = m_header.num;

		// Bool of existence of match
		bool comp = false;

		// Matching existence level
		bool[] mat_lv = new bool[3] { false, false, false };

		int cnt = 0;

		for (int ii = 0; ii < recipe_list_num; ii++)
		{
			// Is the formula already known?
			var know = dq_main.SaveData.RenkinData.CheckKnowRecipe(recipe_list[ii].no);
			if (!know)
			{
				continue;
			}

			// Match Check
			comp = false;

			mat_lv[0] = mat_lv[1] = mat_lv[2] = false;

			int mat_num = 0;

			for (int jj = 0; jj < item_num; jj++)
			{
				int kk;
				for (kk = 0; kk < 3; kk++)
				{
					// Skip 2 checks of the same person level
					if (mat_lv[kk])
					{
						continue;
					}

					if (item[jj] == recipe_list[ii].material[kk])
					{
						mat_lv[kk] = true;
						mat_num++;
						break;
					}
				}

				// If the same number matches the number of specified ingredients, it is a candidate recipe
				if (mat_num == item_num)
				{
					comp = true;
					break;
				}
			}

			if (comp)
			{
				candidate[cnt++] = recipe_list[ii].no;
				continue;
			}
		}

		return cnt;
	}

	public DQ_RECIPE_INFO GetRecipeInfo(int recipe_no, ref int index)
	{
		DQ_RECIPE_INFO[] recipe_list = m_header.dat;
		int recipe_list_num = m_header.num;

		// index stays -1 when no recipe has this number. pos always moves in step with ii.
		index = -1;

		int pos = 0;

		for (int ii = 0; ii < recipe_list_num; ii++)
		{
			if (recipe_list[pos].no == recipe_no)
			{
				index = ii;
				return recipe_list[pos];
			}
			pos++;
		}

		return null;
	}
}
