/*
 * Holds drawing and step switch-off flags as bits of MainOffBit, with each constant below naming
 * one bit, plus texture and script work-buffer references.
 */
using UnityEngine;

public class MAIN_DRAW_INFO : CppClass
{
    public const int MAIN_MAPDRAWOFF = 1;

    public const int MAIN_CHARADRAWOFF = 2;

    public const int MAIN_ALLDRAWOFF = 4;

    public const int MAIN_NPCDRAWOFF = 8;

    public const int MAIN_COMPAS_DRAWOFF = 64;

    public const int MAIN_MAPSTEPOFF = 128;

    public const int MAIN_CHARASTEPOFF = 256;

    public const int MAIN_CAMERASTEPOFF = 512;

    public const int MAIN_MAINCHARASTEPOFF = 1024;

    public const int MAIN_THROWOBJSTEP_OFF = 2048;

    public const int MAIN_NPCCHARASTEPOFF = 4096;

    public const int MAIN_CHECKCOLOFF = 65536;

    public const int MAIN_MAINCHR_DARK_LGTOFF = 131072;

    public mgCTexture[] work_glare = new mgCTexture[2];

    public mgCTexture work_main;

    public BytePtr effect_script_work_buff;

    public int MainOffBit;

    public int m_weather_flag;

    /// <summary>
    /// Sets or clears the given bits and returns the new mask: with 3072 set, SetBit(1024, false)
    /// leaves 2048.
    /// </summary>
    public int SetBit(int bit, bool flag)
    {
        if (flag)
        {
            MainOffBit |= bit;
        }
        else
        {
            MainOffBit &= ~bit;
        }
        return MainOffBit;
    }

    /// <summary>
    /// True when any of the given bits is set, so CheckBit(3) is true if only MAIN_MAPDRAWOFF is
    /// on.
    /// </summary>
    public bool CheckBit(int bit)
    {
        return (bit & MainOffBit) != 0;
    }

    public void Init()
    {
    }
}
