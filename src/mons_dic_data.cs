/// <summary>
/// Reads monster list entries from a binary buffer and finds them by unique id. Load reads four
/// 16-bit fields and a 32-bit area value in order, skips 20 bytes, then fills the 192-byte topic
/// array, so the read order must match the file layout. LoadMonsterListBin clears the stored header
/// before loading, so after a failed load GetMonsterZukanInfo returns null for every id.
/// </summary>
public class MONC_DIC_LISTINFO
{
    public short unique_id;

    public short list_id;

    public short type;

    public short sort_id_aiueo;

    public int appear_area;

    public byte[] topic;

    public MONC_DIC_LISTINFO()
    {
        topic = new byte[192];
    }

    public void Load(ref BytePtr p)
    {
        unique_id = p.GetInt16();
        list_id = p.GetInt16();
        type = p.GetInt16();
        sort_id_aiueo = p.GetInt16();
        appear_area = p.GetInt32();
        p += 4;
        p += 16;
        p.GetByteArray(topic);
    }
}

public static class mons_dic_data
{
    private static MONC_DIC_LISTINFO_HEADER p_mons_dic_header;

    public static MONC_DIC_LISTINFO GetMonsterZukanInfo(int unique_id)
    {
        if (p_mons_dic_header == null)
        {
            return null;
        }
        // A linear scan over the first num entries; if ids repeat, the first match wins.
        for (int i = 0; i < p_mons_dic_header.num; i++)
        {
            MONC_DIC_LISTINFO listInfo = p_mons_dic_header.data[i];
            if (listInfo.unique_id == unique_id)
            {
                return listInfo;
            }
        }
        return null;
    }

    public static void LoadMonsterListBin(FileBytePtr read_buff, mgCStack stack)
    {
        p_mons_dic_header = null;
        int num;
        if (@file.LoadFile2("bin_ext/slay_monster_list_3.bin", ref read_buff, out num))
        {
            p_mons_dic_header = new MONC_DIC_LISTINFO_HEADER();
            p_mons_dic_header.Load(ref read_buff.byteptr);
        }
        // Only the local parameter is reassigned, and the monster name load then receives a null
        // buffer.
        read_buff = (FileBytePtr)BytePtr.Null;
        dq_battle.LoadMonsterName(read_buff, false, true, "bin_ext/");
    }

    /// <summary>
    /// Reads the header without a null check, so a successful LoadMonsterListBin must come first.
    /// </summary>
    public static CVersionInfo GetMonsterSlayListVersionInfo()
    {
        return p_mons_dic_header.VersionInfo;
    }

    public static void DestroyTest()
    {
        p_mons_dic_header = null;
    }
}
