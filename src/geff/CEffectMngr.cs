// Manager of the effect scripts a main loop starts (by macro name, with a level and a position);
// mloop deletes them all when a loop ends, and a level's effects can be cleared alone. The effects
// draw nothing here: the manager keeps the list.
// Manager of the effects a main loop starts from effect-script macros; mloop deletes them when a loop ends.
// It keeps each effect's macro, level and script vector (nothing is drawn).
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

		List<EFFECT>	m_effects = new List<EFFECT>();

		// id: the effect, -1 for the last one started
		EFFECT GetEffect(int id)
		{
			if (id < 0) {
				return m_effects.Count > 0 ? m_effects[m_effects.Count - 1] : null;
			}
			return id < m_effects.Count ? m_effects[id] : null;
		}

		// starts the effect macro; returns its id
		public int CreateEffSpt(string macro_name, int id, bool loop, int level)
		{
			EFFECT eff = new EFFECT();
			eff.macro = macro_name;
			eff.level = level;
			m_effects.Add(eff);
			return m_effects.Count - 1;
		}

		// the effect script's first vector (where it stands)
		public void SetScriptVect1(Vector3 v, int id, int no)
		{
			EFFECT eff = GetEffect(id);
			if (eff != null) {
				eff.vect1 = v;
			}
		}

		// deletes the effects of that level and above
		{
			m_effects.RemoveAll(e => e.level >= level);
		}

		// 全エフェクトの削除
		public void Delete()
		{
			effects.Clear();
			m_effects.Clear();
		}
	}
}
