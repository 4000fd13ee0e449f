/*
 * Holds field map records loaded as data. FIELD_SAVE_INFO stores a warp point. FLDMEM_MAPTABLE
 * describes one map block and uses scenario progress and save flags to pick its package name and
 * its sub-info entries. Sub-info lookups return nothing until the scenario has progress above 0
 * and the map counter for this block is non-negative.
 */
using UnityEngine;


public class FIELD_SAVE_INFO : CppClass
{
    public string mapName;	// マップの名前
    public int mapNo;		// マップのID
    public Vector3 pos;		// ワープ地点の座標
    public float rot;		// ワープ地点の向き

};

public class FLDMEM_MAPTABLE:CppClass
{
    public const int FLDBK_BIT_CAMON = 0x01;       //  カメラ操作できる
    public const int FLDBK_BIT_DRAWAFT = 0x02;     //  フィールドモデル後に描画する。

    /// <summary>
    /// Negated and passed to ConvertMapCnt to find this block's scenario map counter.
    /// </summary>
    public int field_cord;
    public string block_name;

    public FIELD_AREA area_type;       //  エリアタイプ
    public byte bit_flag;              //  FLDBK_BIT_XXX結合値。
    public string light_file;          //  使用するライト情報

    public short subinfo_num;
    public FLDMEM_SUBINFO[] subinfo;

    public short m_pProgInfo_Num;
    public short m_pProgInfo_sv_elem_id;
    public FLDMEM_PRG_INFO[] m_pProgInfo;

    /// <summary>
    /// Returns block_name unless GetFldProgInfo finds an entry, in which case that entry's packname
    /// is used. It always returns 1.
    /// </summary>
    public int GetBlockFileName(out string name)
    {
        name = block_name;	// デフォルトのパッケージ名を使用

        FLDMEM_PRG_INFO prg_info = GetFldProgInfo();
        if ((bool)prg_info)
        {
            name = prg_info.packname;
        }
        return( 1 );
    }

    /// <summary>
    /// Returns the first entry whose place_id equals the current map counter and whose time equals
    /// time_band, or null.
    /// </summary>
    public FLDMEM_SUBINFO GetFldNowSubInfo(int time_band = 0)
    {
        CScenario scenario = dq_main.SaveData.Scenario;
        int progress = scenario.GetProgress();
        if (progress <= 0)    //  シナリオ未進行
        {
            return null;
        }

        FLDMEM_SUBINFO retInfo = null;
        int map_cnt = field_sub.ConvertMapCnt(-field_cord);
        int place_id = scenario.GetMapCounter(map_cnt);
        if (place_id < 0)    //  マップ未定義
        {
            return null;
        }

        for (int i = 0; i < subinfo_num; i++)
        {
            FLDMEM_SUBINFO info = subinfo[i];
            if (place_id != info.place_id)
            {
                continue;
            }
            if (time_band != info.time)
            {
                continue;
            }
            retInfo = info;
            return retInfo;
        }

        return retInfo;
    }

    /// <summary>
    /// Fills tbl with matching entries and returns their count. Entries with place_id 0x7F match
    /// any place, and filling stops once elem_max entries are stored.
    /// </summary>
    public int GetFldNowSubInfo(int time_band, FLDMEM_SUBINFO[] tbl, int elem_max)
    {
        CScenario scenario = dq_main.SaveData.Scenario;
        int progress = scenario.GetProgress();
        if (progress <= 0)    //  シナリオ未進行
        {
            return 0;
        }

        int set_num = 0;
        int map_cnt = field_sub.ConvertMapCnt(-field_cord);
        int place_id = scenario.GetMapCounter(map_cnt);
        if (place_id < 0)    //  マップ未定義
        {
            return 0;
        }

        for (int i = 0; i < subinfo_num; i++)
        {
            FLDMEM_SUBINFO info = subinfo[i];
            if (time_band != info.time)
            {
                continue;
            }
            if (info.place_id != 0x7F && place_id != info.place_id)
            {
                continue;
            }
            tbl[set_num++] = info;
            if (elem_max <= set_num)
            {
                break;
            }
        }

        return set_num;
    }

    /// <summary>
    /// Reads the short save flag at m_pProgInfo_sv_elem_id and returns the first entry whose
    /// sv_chk_vol equals it, or null.
    /// </summary>
    public FLDMEM_PRG_INFO GetFldProgInfo()
    {
        if (this.m_pProgInfo == null || this.m_pProgInfo_Num < 1)
        {
            return null;
        }
        int sv_vol = dq_main.SaveData.GetShortFlag(m_pProgInfo_sv_elem_id);
        for (int i = 0; i < m_pProgInfo_Num; i++)
        {
            if (sv_vol == m_pProgInfo[i].sv_chk_vol)
            {
                return m_pProgInfo[i];
            }
        }
        return null;
    }
    public void DelFldSubInfo()
    {
        subinfo_num = 0;
        subinfo = null;
    }
    public void DelFldProgressInfo()
    {
        m_pProgInfo = null;
        m_pProgInfo_Num = 0;
    }

};
