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
			public int		level;
			public Vector3	vect1;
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
		public void ClearEffectFromLevel(int level)
		{
			m_effects.RemoveAll(e => e.level >= level);
		}

		// 全エフェクトの削除
		public void Delete()
		{
			m_effects.Clear();
		}
	}
}
