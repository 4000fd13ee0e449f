/*
 * Shows two fixed pools of on-screen numbers over battle characters: up to 24 damage or heal
 * popups, each a bubble image with bouncing digits, and up to 4 HP/MP counters that tick toward a
 * target value. Callers start entries through DQDamageScoreSet and DQHitPointScoreDraw. Each
 * Update advances every entry with the Step methods, then draws each pool as one quad batch
 * textured from the shared picture m_dmgPic. Slots are never freed, only flagged, and scene_id
 * binds a slot to a character. Start must allocate the pools before entries are set or stepped,
 * and LoadData must load the picture before anything draws.
 */
using UnityEngine;

public class BattleDamagePop : MonoBehaviour
{
    /// <summary>
    /// Popup slots, 24 entries created by InitDamageScore; a slot is free while its flag is false.
    /// </summary>
    public DQ_DAMAGE_SPRITE[] damage_sp;
    /// <summary>
    /// Counter slots, 4 entries; a slot stays bound to its scene_id after its flag clears, until a
    /// reset.
    /// </summary>
    public DQ_HITPOINT_SPRITE[] hitpoint_sp;
    private const int dmgNumW = 0x10;
    private const int dmgNumH = 0x26;
    private UnityEngine.Vector3[] m_VtxArray;
    private UnityEngine.Vector2[] m_UvArray;
    private mgCPicture m_dmgPic = new mgCPicture();
    /// <summary>
    /// Indexed by (int)HITSCORE: the texture u,v origin of the digit strip for that popup type;
    /// drawDamagePrimitive adds digit * dmgUvW to u.
    /// </summary>
    private readonly short[][] dmgNumTexUv = new short[][] { new short[] { 1, 0x80 }, new short[] { 0, 0xc0 }, new short[] { 0, 0x100 }, new short[2], new short[] { 0, 0x40 }, new short[2] };
    /// <summary>
    /// Twelve x,y offsets picked by scene_cnt % 12, so several popups on one character are spread
    /// apart; they are shifted left by 4 before use, e.g. row 2 (15,-16) becomes (240,-256).
    /// </summary>
    private readonly short[,] dmgPopOffsetTbl = new short[,] { 
        { 0, 2 }, { -7, -9 }, { 15, -0x10 }, { -15, -0x18 }, { 0x12, -30 }, { -18, -0x22 }, { -25, -4 }, { 0x24, -24 }, 
        { 0x17, 8 }, { -28, -0x10 }, { -30, 8 }, { 0x19, -4 }
     };
    /// <summary>
    /// Top-left texture coordinates of the bubble image for each vis_type; the drawn region extends
    /// 0x6c by 0x58 from this corner, so vis_type must be below 6.
    /// </summary>
    private readonly short[][] dmgPopHukidashiTex = new short[][] { 
        new short[] { 2, 320 }, new short[] { 0x6c, 320 }, new short[] { 0xd8, 320 }, new short[] { 0x144, 320 }, new short[] { 0, 0x198 }, new short[] { 0x6c, 0x198 }
     };
    /// <summary>
    /// Icon texture origin for each m_type of a counter slot; only indices 0 and 1 exist.
    /// </summary>
    private readonly short[][] dmgHpMpTex = new short[][] { new short[] { 0x1d0, 0x90 }, new short[] { 0x1d0, 380 } };
    /// <summary>
    /// One digit cell in the texture is 44 by 64 texels, so digit d starts at u = origin + d * 44.
    /// </summary>
    private const int dmgUvW = 0x2c;
    private const int dmgUvH = 0x40;
    private const int TOUCH_DMGNUM_OX = 0;
    private const int TOUCH_DMGNUM_OY = 8;
    private const float TOUCH_DMGNUM_SW = 0.8f;
    private const float TOUCH_DMGNUM_SH = 0.75f;
    /// <summary>
    /// These match the 0x6c and 0x58 literals added to the bubble origin in DQDamageScoreDrawPrim.
    /// </summary>
    private const int DMGPOP_TEX_W = 0x6c;
    private const int DMGPOP_TEX_H = 0x58;
    private const float DMGPOP_RNDVAL = 8f;
    private const float DMGSCR_DISP_WH = 8f;
    private const int TOUCH_DMGPOP_OX = 0x12;
    private const int TOUCH_DMGPOP_OY = 0;
    /// <summary>
    /// Same values as the 1.85 and 1.1 stretch factors applied to the bubble size in
    /// DQDamageScoreDrawPrim.
    /// </summary>
    private const float TOUCH_DMGPOP_SW = 1.85f;
    private const float TOUCH_DMGPOP_SH = 1.1f;
    private const short HPMP_W = 12;
    private const short HPMP_H = 10;
    private const short HPMP_TEX_W = 0x30;
    private const short HPMP_TEX_H = 0x25;
    private const int TOUCH_HPMP_OX = 0;
    private const int TOUCH_HPMP_OY = 5;
    private const float TOUCH_HPMP_SW = 1f;
    private const float TOUCH_HPMP_SH = 1f;

    /// <summary>
    /// Draws nothing unless the pool exists and at least one slot is active. Otherwise it opens one
    /// alpha-blended, alpha-tested batch with depth test off on m_dmgPic and adds quads for every
    /// visible slot: each quad is four TextureCrd/Vertex4 pairs. It then queues the batch with
    /// gl.AddPrim.
    /// </summary>
    public void DQDamageScoreDrawPrim()
    {
        if (this.damage_sp == null)
        {
            return;
        }
        if (this.getDamageSpCnt() < 1)
        {
            return;
        }
        mgCDrawManager manager = mglib.mgGetDrawManager();
        mgCDrawPrim sprite = manager.BeginDrawPrim();
        sprite.Picture(this.m_dmgPic);
        sprite.DefaultParam();
        sprite.AlphaBlendEnable(true);
        sprite.AlphaBlend(1);
        sprite.AlphaTestEnable(true);
        sprite.AlphaTest(1, 0);
        sprite.DepthTestEnable(false);
        sprite.DepthTest(0);
        sprite.ZMask(1);
        sprite.TextureMapEnable(true);
        sprite.Shading(0);
        sprite.Bilinear(1);
        sprite.Coord(1);
        sprite.Begin(6);
        // Walks all 24 slots, so damage_sp must hold at least 24 entries.
        for (int i = 0; i < 0x18; i++)
        {
            if (this.damage_sp[i].flag)
            {
                DQ_DAMAGE_SPRITE dq_damage_sprite = this.damage_sp[i];
                if (dq_damage_sprite.isVisible())
                {
                    // Wraps the per-character index into the 12-row offset table, so a 13th popup
                    // on one character reuses row 0.
                    int scene_cnt = dq_damage_sprite.scene_cnt % 12;
                    int num3 = this.dmgPopHukidashiTex[(int)dq_damage_sprite.vis_type][0];
                    int num4 = this.dmgPopHukidashiTex[(int)dq_damage_sprite.vis_type][1];
                    // Bubble texture rectangle (num3,num4)-(num5,num6), 108 by 88 texels.
                    int num5 = num3 + 0x6c;
                    int num6 = num4 + 0x58;
                    sceVu0IVECTOR pi = new sceVu0IVECTOR();
                    mg_dprim.CoordUnityToPrim(out pi, dq_damage_sprite.pos);
                    // Screen offsets work in units shifted by 4 (times 16), like every size below.
                    pi.x += this.dmgPopOffsetTbl[scene_cnt, 0] << 4;
                    pi.y += this.dmgPopOffsetTbl[scene_cnt, 1] << 4;
                    pi.x += 0x120;
                    // Bubble alpha follows rate: 57 at the spawn rate of 0.3, 192 at 1.0.
                    int num8 = (int)(192f * dq_damage_sprite.rate);
                    if (((dq_damage_sprite.vis_type == HITSCORE.DMG) || (dq_damage_sprite.vis_type == HITSCORE.MPDMG)) || (dq_damage_sprite.vis_type == HITSCORE.COUNTER))
                    {
                        sprite.Color(0x80, 0x80, 0x80, num8);
                        // Bubble size grows with scale. At the spawn scale of 0.35 it is 21 by 20,
                        // and after the 1.85 and 1.1 stretches it is 38 by 22. While flush is
                        // positive, rand() * 8 / 32767 (truncated) is added to each side to make
                        // it shimmer.
                        int num9 = ((int)(62.1f * dq_damage_sprite.scale));
                        int num10 = ((int)(57.5f * dq_damage_sprite.scale));
                        if (dq_damage_sprite.flush > 0)
                        {
                            num9 += (int)((Conversion.rand() * 8f) / 32767f);
                            num10 += (int)((Conversion.rand() * 8f) / 32767f);
                        }
                        num9 = (int)(num9 * 1.85f);
                        num10 = (int)(num10 * 1.1f);
                        // Moves left by half the width, again scaled by 1.85; for width 38 that is
                        // (19 << 4) * 1.85 = 562. The quad then spans width << 4 to the right and
                        // is centred vertically on pi.y + 0x1c0.
                        pi.x -= ((int)((((num9 / 2) << 4)) * 1.85f));
                        int num11 = pi.x;
                        int num12 = (pi.y + 0x1c0) - ((num10 / 2) << 4);
                        int num13 = num11 + (num9 << 4);
                        int num14 = num12 + (num10 << 4);
                        // Corners go top-left, top-right, bottom-right, bottom-left, each paired
                        // with the matching texture corner.
                        sprite.TextureCrd(num3, num4);
                        sprite.Vertex4(num11, num12, 0);
                        sprite.TextureCrd(num5, num4);
                        sprite.Vertex4(num13, num12, 0);
                        sprite.TextureCrd(num5, num6);
                        sprite.Vertex4(num13, num14, 0);
                        sprite.TextureCrd(num3, num6);
                        sprite.Vertex4(num11, num14, 0);
                        // Digits are drawn at a fixed 0x80 colour instead of the bubble's
                        // rate-based alpha.
                        sprite.Color(0x80, 0x80, 0x80, 0x80);
                        int num15 = dq_damage_sprite.val;
                        // Digit x starts at 24 - 7 * digit count and moves 9 right per digit. For
                        // val 123 the digits sit at 3, 12 and 21. The loop goes from the most
                        // significant digit down: each pass divides the remainder by
                        // GetKaijyou(10, j) and subtracts the quotient times it.
                        int num16 = menuutil.GetNumberKeta(num15);
                        int num17 = 0x18 - (num16 * 7);
                        for (int j = num16 - 1; j >= 0; j--)
                        {
                            int kaijyou = menuutil.GetKaijyou(10, j);
                            int num21 = num15 / kaijyou;
                            // A digit shows only after DQDamageScoreStep has raised its disp_flag.
                            // Step starts with the top digit and cascades down, so the digits
                            // appear one after another.
                            if (dq_damage_sprite.disp_flag[j] >= 1)
                            {
                                float num22 = dq_damage_sprite.amp_y[j];
                                // amp_y runs from 0 to pi, so sin gives a 0..128 bulge. It is
                                // passed as both pw and ph, so the digit quad grows out evenly on
                                // all sides and shrinks back.
                                int num23 = (int)(128f * Conversion.sinf(num22));
                                int num24 = (int)(128f * Conversion.sinf(num22));
                                this.drawDamagePrimitive(sprite, dq_damage_sprite.vis_type, num21, pi, num17, num23, num24);
                            }
                            num15 -= num21 * kaijyou;
                            num17 += 9;
                        }
                    }
                    else if (((dq_damage_sprite.vis_type == HITSCORE.HEAL) || (dq_damage_sprite.vis_type == HITSCORE.TENSION)) || (dq_damage_sprite.vis_type == HITSCORE.MPHEAL))
                    {
                        // Heal-type popups sit 320 higher. After the +480 centring below, the net
                        // horizontal shift from pi.x is -160, with pi.x already carrying +0x120.
                        pi.y -= 320;//0x140
                        pi.x -= 0x280;
                        sprite.Color(0x80, 0x80, 0x80, num8);
                        int num26 = ((int)(62.1f * dq_damage_sprite.scale));
                        int num27 = ((int)(57.5f * dq_damage_sprite.scale));
                        if (dq_damage_sprite.flush > 0)
                        {
                            num26 += (int)((Conversion.rand() * 8f) / 32767f);
                            num27 += (int)((Conversion.rand() * 8f) / 32767f);
                        }
                        num26 = (int)(num26 * 1.85f);
                        num27 = (int)(num27 * 1.1f);
                        int num28 = (pi.x + 480) - ((num26 / 2) << 4);
                        int num29 = (pi.y + 0x1b0) - ((num27 / 2) << 4);
                        int num30 = num28 + (num26 << 4);
                        int num31 = num29 + (num27 << 4);
                        sprite.TextureCrd(num3, num4);
                        sprite.Vertex4(num28, num29, 0);
                        sprite.TextureCrd(num5, num4);
                        sprite.Vertex4(num30, num29, 0);
                        sprite.TextureCrd(num5, num6);
                        sprite.Vertex4(num30, num31, 0);
                        sprite.TextureCrd(num3, num6);
                        sprite.Vertex4(num28, num31, 0);
                        sprite.Color(0x80, 0x80, 0x80, 0x80);
                        int num32 = dq_damage_sprite.val;
                        int num33 = menuutil.GetNumberKeta(num32);
                        // Digits start 8 further right than damage digits; for val 50 that is 24 -
                        // 14 + 8 = 18.
                        int num34 = 0x18 - (num33 * 7) + 8;
                        for (int k = num33 - 1; k >= 0; k--)
                        {
                            int num37 = menuutil.GetKaijyou(10, k);
                            int num38 = num32 / num37;
                            // Heal digits are gated by use_keta, which DQDamageScoreSet sets to
                            // the digit count, so every digit shows at once instead of cascading.
                            if (dq_damage_sprite.use_keta > k)
                            {
                                float y = dq_damage_sprite.amp_y[k];
                                int num40 = (int)(128f * Conversion.sinf(y));
                                int num41 = (int)(128f * Conversion.sinf(y));
                                this.drawDamagePrimitive(sprite, dq_damage_sprite.vis_type, num38, pi, num34, num40, num41);
                            }
                            num32 -= num38 * num37;
                            num34 += 9;
                        }
                    }
                }
            }
        }
        // The batch is closed and queued even when no slot turned out visible.
        sprite.End();
        gl.AddPrim(sprite);
    }

    /// <summary>
    /// Takes the first free slot. scene_cnt comes from how many slots carry chr_id; freed slots
    /// keep their scene_id, so this count includes finished popups until ResetDamageScore. If all
    /// 24 slots are busy, the request is dropped.
    /// </summary>
    public void DQDamageScoreSet(Vector3 basePos, int chr_id, int val, HITSCORE attr)
    {
        if (this.damage_sp != null)
        {
            int num2 = this.CountSameDamageTarget(chr_id);
            HITSCORE hitscore = HITSCORE.DMG;
            // A nonpositive val is negated so the stored digits are nonnegative; the type that is
            // drawn is taken from attr.
            if (val <= 0)
            {
                val *= -1;
                hitscore = HITSCORE.HEAL;
            }
            hitscore = attr;
            for (int i = 0; i < 0x18; i++)
            {
                DQ_DAMAGE_SPRITE dq_damage_sprite = this.damage_sp[i];
                if (!dq_damage_sprite.flag)
                {
                    dq_damage_sprite.wpos = (sceVu0FVECTOR)basePos;
                    dq_damage_sprite.wpos.w = 1f;
                    dq_damage_sprite.scene_id = (short)chr_id;
                    dq_damage_sprite.scene_cnt = (sbyte)num2;
                    dq_damage_sprite.flag = true;
                    dq_damage_sprite.anim = 0;
                    dq_damage_sprite.val = val;
                    // Start state for the grow phase: DQDamageScoreStep raises rate and scale from
                    // these values.
                    dq_damage_sprite.rate = 0.3f;
                    dq_damage_sprite.scale = 0.35f;
                    dq_damage_sprite.flush = 0;
                    dq_damage_sprite.vis_type = hitscore;
                    // Each slot tracks 5 digit positions in amp_y and disp_flag.
                    for (int j = 0; j < 5; j++)
                    {
                        dq_damage_sprite.amp_y[j] = 0f;
                        dq_damage_sprite.disp_flag[j] = 0;
                    }
                    int numberKeta = menuutil.GetNumberKeta(dq_damage_sprite.val);
                    // If GetNumberKeta reports no digits, the slot is released at once and nothing
                    // shows.
                    if (numberKeta < 1)
                    {
                        dq_damage_sprite.flag = false;
                        return;
                    }
                    // Only the most significant digit starts its bounce; Step hands the bounce
                    // down to lower digits.
                    dq_damage_sprite.disp_flag[numberKeta - 1] = 1;
                    dq_damage_sprite.use_keta = (sbyte)numberKeta;
                    dq_damage_sprite.step = 0;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Advances every active popup by one frame, scaling each increment by
    /// GameDeltaFrame.MOTSPEED_ADJUSTRATE(). Damage-type popups grow, bounce their digits in
    /// sequence and fade. Heal-type popups grow, rise and fade.
    /// </summary>
    public void DQDamageScoreStep()
    {
        if (this.damage_sp != null)
        {
            for (int i = 0; i < 0x18; i++)
            {
                DQ_DAMAGE_SPRITE dq_damage_sprite = this.damage_sp[i];
                if (dq_damage_sprite.flag)
                {
                    dq_damage_sprite.updateScreenPos(48f);
                    // While scene control flag 4 is set, a damage popup whose last digit (index 0)
                    // has finished is no longer stepped, so it stays frozen as it is.
                    if ((((dq_damage_sprite.vis_type == HITSCORE.DMG) || (dq_damage_sprite.vis_type == HITSCORE.MPDMG)) || (dq_damage_sprite.vis_type == HITSCORE.COUNTER)) && (!dq_battle.btlMainInfo.CheckSceneCtrlFlag(4) || (dq_damage_sprite.disp_flag[0] != 2)))
                    {
                        if (dq_damage_sprite.anim == 0)
                        {
                            // At an adjust rate of 1, rate climbs from 0.3 to 1 in about seven
                            // frames. Once rate passes 0.8, flush is set to 8 on each frame until
                            // anim switches.
                            dq_damage_sprite.rate += GameDeltaFrame.MOTSPEED_ADJUSTRATE() * 0.1f;
                            dq_damage_sprite.scale += GameDeltaFrame.MOTSPEED_ADJUSTRATE() * 0.005f;
                            if (dq_damage_sprite.rate >= 1f)
                            {
                                dq_damage_sprite.anim = 1;
                            }
                            if (dq_damage_sprite.rate >= 0.8f)
                            {
                                dq_damage_sprite.flush = 8;
                            }
                        }
                        if (dq_damage_sprite.anim == 1)
                        {
                            int num2 = 0;
                            // A digit with disp_flag 1 advances amp_y by 0.2856 per frame. At pi
                            // (about 11 frames) it becomes 2 and its phase resets. Once it passes
                            // pi/2 (about 6 frames), it starts the digit below.
                            for (int j = 0; j < 5; j++)
                            {
                                if (dq_damage_sprite.disp_flag[j] != 0)
                                {
                                    if (dq_damage_sprite.disp_flag[j] == 1)
                                    {
                                        dq_damage_sprite.amp_y[j] += GameDeltaFrame.MOTSPEED_ADJUSTRATE() * 0.28559935f;
                                        if (3.1415927f <= dq_damage_sprite.amp_y[j])
                                        {
                                            dq_damage_sprite.disp_flag[j] = 2;
                                            dq_damage_sprite.amp_y[j] = 0f;
                                        }
                                    }
                                    if (((dq_damage_sprite.disp_flag[j] == 1) && (1.5707964f <= dq_damage_sprite.amp_y[j])) && (j >= 1))
                                    {
                                        dq_damage_sprite.disp_flag[j - 1] = 1;
                                    }
                                    if (dq_damage_sprite.disp_flag[j] == 2)
                                    {
                                        num2++;
                                    }
                                }
                            }
                            // The fade takes rate from 1 to 0 over 36 frames. The slot is released
                            // only when rate is 0 and digit 0 has finished its bounce.
                            dq_damage_sprite.rate -= GameDeltaFrame.MOTSPEED_ADJUSTRATE() * 0.027777778f;
                            if (dq_damage_sprite.rate <= 0f)
                            {
                                dq_damage_sprite.rate = 0f;
                            }
                            if ((dq_damage_sprite.rate <= 0f) && (dq_damage_sprite.disp_flag[0] == 2))
                            {
                                dq_damage_sprite.flag = false;
                            }
                        }
                        if (dq_damage_sprite.flush > 0)
                        {
                            // flush counts down from 8, and the size shimmer in the draw stops
                            // when it reaches 0.
                            dq_damage_sprite.flush -= (sbyte)(GameDeltaFrame.MOTSPEED_ADJUSTRATE() * 1f);
                        }
                    }
                    // While flag 4 is set, a heal popup is held once it is fading and rate has
                    // dropped below 0.6.
                    if ((((dq_damage_sprite.vis_type == HITSCORE.HEAL) || (dq_damage_sprite.vis_type == HITSCORE.TENSION)) || (dq_damage_sprite.vis_type == HITSCORE.MPHEAL)) && (!dq_battle.btlMainInfo.CheckSceneCtrlFlag(4) || ((dq_damage_sprite.anim != 1) || (dq_damage_sprite.rate >= 0.6f))))
                    {
                        // The heal popup drifts upward by 0.005078125 per frame for its whole
                        // life.
                        dq_damage_sprite.pos.y += GameDeltaFrame.MOTSPEED_ADJUSTRATE() * 0.005078125f;
                        if (dq_damage_sprite.anim == 0)
                        {
                            dq_damage_sprite.rate += GameDeltaFrame.MOTSPEED_ADJUSTRATE() * 0.1f;
                            dq_damage_sprite.scale += GameDeltaFrame.MOTSPEED_ADJUSTRATE() * 0.005f;
                            if (dq_damage_sprite.rate >= 1f)
                            {
                                dq_damage_sprite.anim = 1;
                            }
                            if (dq_damage_sprite.rate >= 0.8f)
                            {
                                dq_damage_sprite.flush = 8;
                            }
                        }
                        if (dq_damage_sprite.anim == 1)
                        {
                            // Heal popups fade from 1 to 0 in 25 frames and are released as soon
                            // as rate reaches 0.
                            dq_damage_sprite.rate -= GameDeltaFrame.MOTSPEED_ADJUSTRATE() * 0.040000003f;
                            if (dq_damage_sprite.rate <= 0f)
                            {
                                dq_damage_sprite.flag = false;
                            }
                        }
                        if (dq_damage_sprite.flush > 0)
                        {
                            dq_damage_sprite.flush -= (sbyte)(GameDeltaFrame.MOTSPEED_ADJUSTRATE() * 1f);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Starts or restarts a counter. It reuses the slot already bound to chr_id, otherwise the
    /// first unbound one, and does nothing when none is found. The per-tick step is dmg / 10. A
    /// positive dmg counts down with a step of at least 1. Otherwise the step is forced negative
    /// (at least -1), so val rises. Example: val 120, dmg 45 gives a step of 4 and a target of 75.
    /// </summary>
    public void DQHitPointScoreDraw(Vector3 basePos, int chr_id, int val, int dmg, DMGDISP type = DMGDISP.NONE)
    {
        DQ_HITPOINT_SPRITE sprite = this.enable_same_hitpoint(chr_id);
        if (sprite != null)
        {
            sprite.wpos = (sceVu0FVECTOR)basePos;
            sprite.wpos.w = 1f;
            sprite.scene_id = chr_id;
            sprite.m_type = (sbyte)type;
            sprite.flag = true;
            sprite.val = val;
            sprite.add = 1;
            sprite.dmg_val = (short)(dmg / 10);
            if (0 < dmg)
            {
                sprite.add = -1;
                if (sprite.dmg_val <= 0)
                {
                    sprite.dmg_val = 1;
                }
            }
            else if (sprite.dmg_val >= 0)
            {
                sprite.dmg_val = -1;
            }
            // The target is clamped at 0, so a large dmg stops the count at zero.
            sprite.end_val = (short)(val - dmg);
            if (sprite.end_val < 0)
            {
                sprite.end_val = 0;
            }
            // Counting and drawing wait 25 adjusted frames after the call.
            sprite.delay = (short)GameDeltaFrame.TIMESPEED_ADJUSTRATE(25);
            sprite.wait = 0;
            sprite.step = 0;
        }
    }

    /// <summary>
    /// Skipped entirely when DQHitPointScoreCheckEnd finds no active counter. For each counter past
    /// its delay, it draws an icon quad 0xc0 by 0xa0, then one 0x70 by 0xb0 quad per digit,
    /// stepping 0x6f right.
    /// </summary>
    public void DQHitPointScoreDrawPrim()
    {
        if (!this.DQHitPointScoreCheckEnd())
        {
            mgCDrawManager manager = mglib.mgGetDrawManager();
            mgCDrawPrim sprite = manager.BeginDrawPrim();
            sprite.Picture(this.m_dmgPic);
            sprite.AlphaBlendEnable(true);
            sprite.AlphaBlend(1);
            sprite.AlphaTestEnable(true);
            sprite.AlphaTest(1, 0);
            sprite.DepthTestEnable(false);
            sprite.ZMask(0);
            sprite.TextureMapEnable(true);
            sprite.Bilinear(1);
            sprite.Coord(1);
            sprite.Begin(6);
            sprite.Texture(null);
            sprite.Color(0x80, 0x80, 0x80, 0x80);
            int num2 = 0xc0;
            int num3 = 0xa0;
            int num4 = 0x70;
            int num5 = 0xb0;
            for (int i = 0; i < 4; i++)
            {
                DQ_HITPOINT_SPRITE data = this.hitpoint_sp[i];
                if (data.flag && (data.delay <= 0) && data.isVisible())
                {
                    sceVu0IVECTOR pi;
                    
                    // The w component is set to 1 before projecting to prim coordinates.
                    data.pos[3] = 1f;
                    mg_dprim.CoordUnityToPrim(out pi, data.pos);
                    short[] numArray = this.dmgHpMpTex[data.m_type];
                    // Net placement relative to the projected point: 32 down and 0xd8 left.
                    pi[1] += 80;
                    pi[1] -= 0x30;
                    pi[0] -= 0xd8;
                    int num8 = pi[0] ;
                    int num9 = pi[1] ;
                    int num10 = pi[0] + num2;
                    int num11 = pi[1] + num3;
                    int num12 = numArray[0];
                    // The icon region starts one texel down and runs 47 by 36 texels from the
                    // table origin.
                    int num13 = numArray[1] + 1;
                    int num14 = (numArray[0]) + (0x30 - 1);
                    int num15 = (numArray[1]) + (0x25 - 1);
                    sprite.TextureCrd(num12, num13);
                    sprite.Vertex4(num8, num9, 0);
                    sprite.TextureCrd(num14, num13);
                    sprite.Vertex4(num10, num9, 0);
                    sprite.TextureCrd(num14, num15);
                    sprite.Vertex4(num10, num11, 0);
                    sprite.TextureCrd(num12, num15);
                    sprite.Vertex4(num8, num11, 0);
                    // Digits begin just right of the icon.
                    pi[0] += 0xc0;
                    int num16 = data.val;
                    int numberKeta = menuutil.GetNumberKeta(num16);
                    int index = numberKeta - 1;
                    while (index >= 0)
                    {
                        int kaijyou = menuutil.GetKaijyou(10, index);
                        int num20 = num16 / kaijyou;
                        // Counter digits come from a row at v 0x1a0; digit d covers u 0xe8 + 28d
                        // to 28 texels further, 44 tall. Digit 3, for example, spans u 316 to 344.
                        num12 = (num20 * 0x1c) + 0xe8;
                        num13 = 0x1a0;
                        num14 = num12 + 0x1c;
                        num15 = num13 + 0x2c;
                        num8 = pi[0];
                        num9 = pi[1];
                        num10 = num8 + num4;
                        num11 = num9 + num5;
                        sprite.TextureCrd(num12, num13);
                        sprite.Vertex4(num8, num9, 0);
                        sprite.TextureCrd(num14, num13);
                        sprite.Vertex4(num10, num9, 0);
                        sprite.TextureCrd(num14, num15);
                        sprite.Vertex4(num10, num11, 0);
                        sprite.TextureCrd(num12, num15);
                        sprite.Vertex4(num8, num11, 0);
                        pi[0] += 0x6f;
                        num16 -= num20 * kaijyou;
                        index--;
                    }
                }
            }
            sprite.End();
            gl.AddPrim(sprite);
        }
    }

    /// <summary>
    /// Counts down each counter's delay. After the delay, each frame moves val by dmg_val until it
    /// reaches end_val; val is then clamped and the counter waits 20 adjusted frames before its
    /// flag clears. Sound 2 plays once per call if any counter moved. It relies on
    /// InitHitPointScore having allocated hitpoint_sp.
    /// </summary>
    public void DQHitPointScoreStep()
    {
        bool flag = false;
        for (int i = 0; i < 4; i++)
        {
            DQ_HITPOINT_SPRITE data = this.hitpoint_sp[i];
            if (data.flag)
            {
                if (data.delay > 0)
                {
                    data.delay--;
                }
                else
                {
                    data.updateScreenPos(0f);
                    if (data.wait > 0)
                    {
                        data.wait--;
                        if (data.wait <= 0)
                        {
                            data.flag = false;
                        }
                    }
                    else
                    {
                        flag = true;
                        data.val -= data.dmg_val;
                        if (data.add < 0)
                        {
                            if (data.val <= data.end_val)
                            {
                                data.val = data.end_val;
                                data.wait = (short)GameDeltaFrame.TIMESPEED_ADJUSTRATE(20);
                            }
                        }
                        else if (data.end_val <= data.val)
                        {
                            data.val = data.end_val;
                            data.wait = (short)GameDeltaFrame.TIMESPEED_ADJUSTRATE(20);
                        }
                    }
                }
            }
        }
        if (flag)
        {
            dq_sound.SystemSePlay(2);
        }
    }

    /// <summary>
    /// Adds one digit quad. The texture cell starts at val1 * 44 plus the type's origin and is 44
    /// by 64 texels. On screen it spans (x &lt;&lt; 4) to ((x + 12) &lt;&lt; 4), widened by pw on
    /// each side, and from 320 to 576 below pi.y, widened by ph. At x 3 with no bulge, the quad
    /// covers pi.x + 48 to pi.x + 240.
    /// </summary>
    private void drawDamagePrimitive(mgCDrawPrim sprite, HITSCORE type, int val1, sceVu0IVECTOR pi, int x, int pw, int ph)
    {
        short[] numArray = this.dmgNumTexUv[(int)type];
        int num = (val1 * dmgUvW) + numArray[0];
        int num2 = numArray[1];
        int num3 = num + dmgUvW;
        int num4 = num2 + dmgUvH;
        int num9 = 12;
        int num10 = 0x1c;
        int num5 = (pi[0] + (x << 4)) - pw;
        int num6 = ((pi[1] + (num9 << 4)) - ph) + 0x80;
        int num7 = (pi[0] + ((x + num9) << 4)) + pw;
        int num8 = ((pi[1] + (num10 << 4)) + ph) + 0x80;
        sprite.TextureCrd(num, num2);
        sprite.Vertex4(num5, num6, -1);
        sprite.TextureCrd(num3, num2);
        sprite.Vertex4(num7, num6, -1);
        sprite.TextureCrd(num3, num4);
        sprite.Vertex4(num7, num8, -1);
        sprite.TextureCrd(num, num4);
        sprite.Vertex4(num5, num8, -1);
    }

    /// <summary>
    /// Replaces any earlier pool with a new 24-slot table and clears it through ResetDamageScore;
    /// it also fills 4-corner unit arrays for vertices and UVs.
    /// </summary>
    public void InitDamageScore()
    {
        this.m_VtxArray = new Vector3[4];
        this.m_UvArray = new Vector2[4];
        this.m_VtxArray[0] = new Vector3(0f, 0f, 0f);
        this.m_VtxArray[1] = new Vector3(0f, 1f, 0f);
        this.m_VtxArray[2] = new Vector3(1f, 1f, 0f);
        this.m_VtxArray[3] = new Vector3(1f, 0f, 0f);
        this.m_UvArray[0] = new Vector2(0f, 0f);
        this.m_UvArray[1] = new Vector2(0f, 1f);
        this.m_UvArray[2] = new Vector2(1f, 1f);
        this.m_UvArray[3] = new Vector2(1f, 0f);
        this.damage_sp = null;
        this.damage_sp = mg_memory.NEW_TABLE<DQ_DAMAGE_SPRITE>((mg_memory.HEAP_ATTR)null, 0x18);
        this.ResetDamageScore();

    }

    /// <summary>
    /// Allocates the 4 counter slots only once, but clears and unbinds them on every call.
    /// </summary>
    public void InitHitPointScore()
    {
        if (this.hitpoint_sp == null)
        {
            this.hitpoint_sp = mg_memory.NEW_TABLE<DQ_HITPOINT_SPRITE>((mg_memory.HEAP_ATTR)null, 4);
        }
        for (int i = 0; i < 4; i++)
        {
            this.hitpoint_sp[i].flag = false;
            this.hitpoint_sp[i].scene_id = -1;
        }
    }

    /// <summary>
    /// Prefers the slot already bound to scene_id, even if it is still active, so a second call
    /// restarts that counter. Otherwise it returns the first slot with a negative scene_id, or null
    /// once all 4 are bound to other characters.
    /// </summary>
    public DQ_HITPOINT_SPRITE enable_same_hitpoint(int scene_id)
    {
        DQ_HITPOINT_SPRITE sprit = null;
        for (int i = 0; i < 4; i++)
        {
            DQ_HITPOINT_SPRITE sprite2 = this.hitpoint_sp[i];
            if (sprite2.scene_id == scene_id)
            {
                return sprite2;
            }
            if (sprite2.scene_id < 0 && sprit == null)
            {
                sprit = sprite2;
            }
        }
        return sprit;
    }

    /// <summary>
    /// Counts the active popup slots; the draw uses it to skip empty frames.
    /// </summary>
    private int getDamageSpCnt()
    {
        int num2;
        int num = 0;
        for (num2 = 0; num2 < 0x18; num2++)
        {
            if (this.damage_sp[num2].flag)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Returns the negation of m_dmgPic.LoadData's result for the common battle file.
    /// </summary>
    public bool LoadData()
    {
        bool flag = true;
        if (this.m_dmgPic.LoadData(dq_battle.GetBtCommonFilename()))
        {
            flag = false;
        }
        return flag;
    }

    /// <summary>
    /// Drops the references only when UIDebug.IsMeasuresMemoryLeak is set.
    /// </summary>
    private void OnDestroy()
    {
        UIDebug.Log(this.name + ": OnDestroy()");
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            this.damage_sp = null;
            this.hitpoint_sp = null;
            this.m_VtxArray = null;
            this.m_UvArray = null;
            this.m_dmgPic = null;
        }
    }

    private void OnRenderObject()
    {
        if (Camera.current == App.cameraManager.battleCamera)
        {
        }
    }

    public void ReleaseData()
    {
        this.m_dmgPic.ReleaseData();
    }

    /// <summary>
    /// Clears scene_id and scene_cnt as well as flag, so CountSameDamageTarget starts from zero
    /// again.
    /// </summary>
    public void ResetDamageScore()
    {
        if (this.damage_sp != null)
        {
            for (int i = 0; i < 0x18; i++)
            {
                this.damage_sp[i].flag = false;
                this.damage_sp[i].scene_id = -1;
                this.damage_sp[i].scene_cnt = 0;
            }
        }
    }

    public void ResetHitpointScore()
    {
        if (this.hitpoint_sp != null)
        {
            for (int i = 0; i < 4; i++)
            {
                this.hitpoint_sp[i].flag = false;
                this.hitpoint_sp[i].scene_id = -1;
            }
        }
    }

    private void Start()
    {
        this.InitDamageScore();
        this.InitHitPointScore();
    }

    /// <summary>
    /// Steps run before draws, so each frame shows the state after this frame's update.
    /// </summary>
    private void Update()
    {
        this.UpdateData();
        this.DQHitPointScoreStep();
        this.DQDamageScoreStep();
        this.DQHitPointScoreDrawPrim();
        this.DQDamageScoreDrawPrim();
    }

    private void UpdateData()
    {
        this.m_dmgPic.UpdateData();
    }
    /// <summary>
    /// True when no counter slot is active.
    /// </summary>
    public bool DQHitPointScoreCheckEnd()
    {
        for (int i = 0; i < 4; i++)
        {
            DQ_HITPOINT_SPRITE sprite = this.hitpoint_sp[i];
            if (sprite.flag)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Counts slots bound to scene_id whether they are active or not; this count becomes scene_cnt
    /// for a new popup.
    /// </summary>
    public int CountSameDamageTarget(int scene_id)
    {
        if (damage_sp == null)
        {
            return 0;
        }
        int result = 0;
        for (int i = 0; i < 24; i++)
        {
            DQ_DAMAGE_SPRITE data = damage_sp[i];
            if (data.scene_id == scene_id)
            {
                result++;
            }
        }
        return result;
    }
}
