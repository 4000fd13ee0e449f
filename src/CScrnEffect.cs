/// <summary>
/// Plays one full-screen effect chosen by Begin's mode, counted forward by Step and applied by
/// Draw. Modes 0 and 1 register a post-process effect object with ImageEffectManager, and Draw only
/// updates its parameters; they run until Init or the next Begin removes the effect. Modes 2 and 3
/// draw a translucent full-screen rectangle, grey or pale blue, that fades in over 8 counts and out
/// over 12, then clear the running flag themselves. Step and Draw share m_cnt, which Draw resets
/// between the two fade phases.
/// </summary>
public class CScrnEffect : CppClass
{
    /// <summary>
    /// True while an effect runs; IsExe reports it, and Step and Draw do nothing while it is false.
    /// </summary>
    protected bool m_flag;

    protected int m_type;

    protected int m_cnt;

    protected float m_rate;

    private ScreenEffectStreatch scrn_streatch;

    private ScreenEffectFadeSpin scrn_spin;

    /// <summary>
    /// Fade phase of modes 2 and 3: 0 fades in, 1 fades out, and 2 is reached when the effect ends.
    /// </summary>
    protected short m_prog;

    public CScrnEffect()
    {
        // The effect objects must exist before Init, which reads their enable state.
        scrn_streatch = new ScreenEffectStreatch();
        scrn_spin = new ScreenEffectFadeSpin();
        Init();
    }

    public bool IsExe()
    {
        return m_flag;
    }

    public void Begin(int mode)
    {
        // Init first removes any effect still registered by a previous Begin.
        Init();
        m_flag = true;
        m_type = mode;
        m_cnt = 0;
        m_rate = 1f;
        m_prog = 0;
        if (m_type == 0)
        {
            ImageEffectManager.GetInstance().AddEffect(scrn_streatch, eIMAGE_EFF_PRI.PRI_SCRNEFF_FADE_STREATCH);
            scrn_streatch.Enable();
        }
        if (m_type == 1)
        {
            ImageEffectManager.GetInstance().AddEffect(scrn_spin, eIMAGE_EFF_PRI.PRI_SCRNEFF_FADE_SPIN);
            scrn_spin.Enable();
        }
    }

    public void Step()
    {
        if (m_flag)
        {
            m_cnt++;
            m_rate += 0.005f;
        }
    }

    public void Draw()
    {
        if (!m_flag)
        {
            return;
        }
        mgCDrawManager drawManager = mglib.mgGetDrawManager();
        if (m_type == 0)
        {
            // Mode 0 passes the count, capped at 128, as the stretch amount, with a fixed alpha of
            // 0.9375.
            float sub = m_cnt;
            if (sub > 128f)
            {
                sub = 128f;
            }
            scrn_streatch.alpha = 0.9375f;
            scrn_streatch.sub = sub;
        }
        if (m_type == 1)
        {
            int cnt = m_cnt + 3;
            if (cnt > 128)
            {
                cnt = 128;
            }
            int alpha = 120;
            // Alpha rises one step per count from 82 to a ceiling of 120 and is then scaled by
            // 1/128: count 0 gives about 0.64, and count 38 or more gives 0.9375.
            alpha = 82 + m_cnt;
            if (alpha < 82)
            {
                alpha = 82;
            }
            if (120 < alpha)
            {
                alpha = 120;
            }
            float alphaRate = alpha / 128f;
            scrn_spin.alpha = alphaRate;
            float angle = 1.6f;
            scrn_spin.SetAngle(angle);
        }
        if (m_type == 2)
        {
            mgCDrawPrim prim = drawManager.BeginDrawPrim();
            prim.TextureMapEnable(OnOff: false);
            prim.DepthTestEnable(OnOff: false);
            prim.AlphaBlendEnable(OnOff: true);
            prim.AlphaBlend(1);
            switch (m_prog)
            {
                case 0:
                    {
                        // Fade-in: alpha grows linearly to 96 over 8 counts, so count 4 gives 48;
                        // at count 8 the phase advances and the count restarts.
                        int alpha = (int)(96f * (m_cnt / 8f));
                        prim.Begin(6);
                        prim.Color(200, 200, 200, alpha);
                        prim.Vertex(0f, 0f);
                        // The two vertices are the top-left and bottom-right screen pixels.
                        prim.Vertex(drawManager.GetScreenWidth() - 1, drawManager.GetScreenHeight() - 1);
                        prim.End();
                        if (8 <= m_cnt)
                        {
                            m_prog++;
                            m_cnt = 0;
                        }
                        break;
                    }
                case 1:
                    {
                        // Fade-out: alpha falls from 96 to 0 over 12 counts, so count 6 gives 48;
                        // at count 12 the effect ends by clearing m_flag.
                        int alpha = (int)(96f - 96f * (m_cnt / 12f));
                        prim.Begin(6);
                        prim.Color(200, 200, 200, alpha);
                        prim.Vertex(0f, 0f);
                        prim.Vertex(drawManager.GetScreenWidth() - 1, drawManager.GetScreenHeight() - 1);
                        prim.End();
                        if (12 <= m_cnt)
                        {
                            m_prog++;
                            m_cnt = 0;
                            m_flag = false;
                        }
                        break;
                    }
            }
        }
        if (m_type == 3)
        {
            // Same two-phase fade as mode 2, with a pale blue colour instead of grey.
            mgCDrawPrim prim2 = drawManager.BeginDrawPrim();
            prim2.TextureMapEnable(OnOff: false);
            prim2.DepthTestEnable(OnOff: false);
            prim2.AlphaBlendEnable(OnOff: true);
            prim2.AlphaBlend(1);
            switch (m_prog)
            {
                case 0:
                    {
                        int alpha = (int)(96f * (m_cnt / 8f));
                        prim2.Begin(6);
                        prim2.Color(130, 170, 220, alpha);
                        prim2.Vertex(0f, 0f);
                        prim2.Vertex(drawManager.GetScreenWidth() - 1, drawManager.GetScreenHeight() - 1);
                        prim2.End();
                        if (8 <= m_cnt)
                        {
                            m_prog++;
                            m_cnt = 0;
                        }
                        break;
                    }
                case 1:
                    {
                        int alpha = (int)(96f - 96f * (m_cnt / 12f));
                        prim2.Begin(6);
                        prim2.Color(130, 170, 220, alpha);
                        prim2.Vertex(0f, 0f);
                        prim2.Vertex(drawManager.GetScreenWidth() - 1, drawManager.GetScreenHeight() - 1);
                        prim2.End();
                        if (12 <= m_cnt)
                        {
                            m_prog++;
                            m_cnt = 0;
                            m_flag = false;
                        }
                        break;
                    }
            }
        }
    }

    public void Init()
    {
        m_flag = false;
        // Each effect object is unregistered only while it is enabled, so repeated calls do not
        // remove it twice.
        if (scrn_streatch.enable)
        {
            ImageEffectManager.GetInstance().RemoveEffect(scrn_streatch);
            scrn_streatch.Enable(enable: false);
        }
        if (scrn_spin.enable)
        {
            ImageEffectManager.GetInstance().RemoveEffect(scrn_spin);
            scrn_spin.Enable(enable: false);
        }
    }
}
