/// <summary>
/// Cursor state for a menu: position, alpha, scale, coordinate mode and a draw flag, plus a frame
/// counter that Step advances. SetClipAfter and CheckClipAfter together hide the cursor for a while
/// and show it again once.
/// </summary>
public class CDQCursor : CppClass
{
	public CDQCursor()
	{
		Initialize();
	}

	public void SetTexture(mgCTexture tex)
	{
		m_tex_cursor = tex;
	}

	public void SetDrawFlag(bool f)
	{
		m_flag = f;
	}

	/// <summary>
	/// Reads only the first two elements, so the array must hold at least two.
	/// </summary>
	public void SetPos(int[] p)
	{
		m_pos[0] = p[0];
		m_pos[1] = p[1];
	}

	public void SetPos(int p1, int p2)
	{
		m_pos[0] = p1;
		m_pos[1] = p2;
	}

	public void SetPos(sceVu0FVECTOR pos)
	{
		m_pos = pos;
	}

	public void SetAlpha(int alp)
	{
		m_alpha = alp;
	}

	public int GetAlpha()
	{
		return m_alpha;
	}

	public void ChangeCoord(int coord)
	{
		m_coord = (sbyte)coord;
	}

	public void ChangeUseRect(int rect_no)
	{
		m_use_rect = (sbyte)rect_no;
	}

	public void SetDrawScale(float sc)
	{
		m_scale = sc;
	}

	/// <summary>
	/// Turning this on hides the cursor straight away; CheckClipAfter will show it again.
	/// </summary>
	public void SetClipAfter(bool f)
	{
		clip_after_on = f;
		if (clip_after_on)
		{
			SetDrawFlag(false);
		}
	}

	/// <summary>
	/// Shows the cursor only if SetClipAfter turned it on, then clears the flag, so a second call
	/// does nothing.
	/// </summary>
	public void CheckClipAfter()
	{
		if (clip_after_on)
		{
			SetDrawFlag(true);
		}
		clip_after_on = false;
	}

	public void SetActiveMode(font.ACTIVE_MODE mode)
	{
		active_state = (sbyte)mode;
	}

	public void Step()
	{
		m_counter++;
		// The counter wraps at 16 frames times the current animation count: 0 to 15 at 30 fps and
		// 0 to 31 at 60 fps.
		if (menu_draw_info.DEFANIMECNT_INT(16) <= m_counter)
		{
			m_counter = 0;
		}
	}

	public void Draw()
	{
	}

	/// <summary>
	/// After this runs, alpha is 128, scale is 1, anime is true, and the cursor is hidden with no
	/// texture.
	/// </summary>
	public void Initialize()
	{
		m_flag = false;
		m_anime = false;
		m_use_rect = 0;
		m_coord = 0;
		m_counter = 0;
		m_alpha = 0;
		active_state = 0;
		m_pos.ZeroClear();
		m_tex_cursor = null;
		m_scale = 0f;
		clip_after_on = false;
		m_alpha = 128;
		m_anime = true;
		m_scale = 1f;
		active_state = 0;
	}
	public bool m_flag = false;
	public bool m_anime = false;
	public sbyte m_use_rect = 0;
	public sbyte m_coord = 0;
	public int m_counter = 0;
	public int m_alpha = 0;
	public sbyte active_state;
	public sceVu0FVECTOR m_pos;
	public mgCTexture m_tex_cursor;
	public float m_scale = 0f;
	public bool clip_after_on;
}
