// Manager of the effect scripts a main loop starts (by macro name, with a level and a position);
// mloop deletes them all when a loop ends, and a level's effects can be cleared alone. The effects
// draw nothing here: the manager keeps the list.
using System.Collections.Generic;
using UnityEngine;

namespace geff
{
	public class CEffectMngr : CppClass
	{
		class EFFECT
		{
			public string	macro;
			public int		id;
			public bool		loop;
			public int		level;
			public Vector3	vect1;
		}
		private List<EFFECT> effects = new List<EFFECT>();

		// エフェクトスクリプトのマクロを開始する（以後の SetScriptVect1 はこのエフェクトに）
		public void CreateEffSpt(string macro, int id, bool loop, int level)
		{
			effects.Add(new EFFECT { macro = macro, id = id, loop = loop, level = level });
		}

		// 最後に開始したエフェクトの座標
		public void SetScriptVect1(Vector3 pos, int arg1, int arg2)
		{
			if (effects.Count > 0) {
				effects[effects.Count - 1].vect1 = pos;
			}
		}

		// 指定レベルのエフェクトを削除
		public void ClearEffectFromLevel(int level)
		{
			effects.RemoveAll(e => e.level == level);
		}

		// 全エフェクトの削除
		public void Delete()
		{
			effects.Clear();
		}
	}
}
