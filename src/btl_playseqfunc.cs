/*
 * Declares the shared constants and static state of a partial static class: impact codes, sequence
 * return codes, effect position and rotation codes, sequence delegate tables and lookup
 * dictionaries.
 */
using UnityEngine;

public static partial class btl_playseqfunc
{
    /// <summary>
    /// Impact codes run 0 to 2, with false as 0 and true as 1, the reverse of the BPS_RET codes
    /// below.
    /// </summary>
    public const int IMPACT_false = 0;
    public const int IMPACT_true = 1;
    public const int IMPACT_SUICIDE = 2;
    /// <summary>
    /// Sequence return codes map true to 0 and false to 1, so they cannot be read as a C# bool.
    /// </summary>
    public const int BPS_RET_true = 0;
    public const int BPS_RET_false = 1;
    public const int BPS_RET_WAIT = 2;
    public const int BPS_RET_EXIT = 3;
    /// <summary>
    /// Position and rotation codes reuse the values 0 and 1, so only context tells an EFF_POS code
    /// from an EFF_ROT code.
    /// </summary>
    public const int EFF_POS_TGT = 0;
    public const int EFF_POS_TGT_F = 1;
    public const int EFF_POS_TGT_CTR = 2;
    public const int EFF_POS_TGT_CTR_F = 3;
    public const int EFF_ROT_TGT = 0;
    public const int EFF_ROT_TGT_R = 1;
    private static bool bUsePreload;
    private static bool bPreload;
    private static BIC_COMMAND play_bic_com;
    private static ACTION_LIST_E[] usePreloadActions;
    /// <summary>
    /// The preload, postload and start tables hold BTL_PLAY_SEQ_FUNC entries, while the run table
    /// holds BTL_PLAY_SEQ_RUN entries.
    /// </summary>
    public static BTL_PLAY_SEQ_FUNC[] btl_preload_seq_start;
    public static BTL_PLAY_SEQ_FUNC[] btl_postload_seq_start;
    public static BTL_PLAY_SEQ_FUNC[] btl_play_seq_start;
    public static BTL_PLAY_SEQ_RUN[] btl_play_seq_run;
    private static readonly string[] def_name;
    /// <summary>
    /// As an sbyte, the counter holds only -128 to 127.
    /// </summary>
    public static sbyte gImpactCounter;
    public static string[] g_chr_mot;
    private static readonly int[] idx_lst_BPS_SLIME_COMBINE_RUN;
    private static readonly Vector3[] pos_lst_BPS_SLIME_COMBINE_RUN;
    private static System.Collections.Generic.Dictionary<string, int> anu;
    private static System.Collections.Generic.Dictionary<string, int> anv;
    private static System.Collections.Generic.Dictionary<string, int> anw;
}
