/// <summary>
/// モンスターの生息地データ
/// </summary>
public class CMonsterHabitat : CppClass
{
    /// <summary>
    /// Tables filled by Load. All stay null until it succeeds, and the lookup methods read counts
    /// from m_pHeader, so Load must have read the file before they are called.
    /// </summary>
    protected MONSTER_HABITAT_HEADER m_pHeader;
    protected MONSTER_HABITAT_DATA[] m_pData;
    protected MONSTER_HABITAT_AREA_DATA[] m_pAreaData;
    protected MONSTER_EVENT_TILE_DATA[] m_pEventTileData;

    public CMonsterHabitat()
    {
        Initialize();
    }

    ~CMonsterHabitat()
    {
    }

    public void Initialize()
    {
        m_pHeader = null;
        m_pData = null;
        m_pAreaData = null;
        m_pEventTileData = null;
    }

    public MONSTER_HABITAT_HEADER GetHeader()
    {
        return m_pHeader;
    }

    /// <summary>
    /// 生息地データを読み込む
    /// </summary>
    public void Load(FileBytePtr read_buff, mgCStack stack)
    {
        int size;
        // Loads Habitat_2.bin into read_buff; when loading fails nothing is assigned and the
        // tables keep their previous contents.
        if (file.LoadFile2("Habitat_2.bin", ref read_buff, out size))
        {
            Debug.AssertMsg(4096 > size, "\n\n\n\nMONSTER_HABITAT.bin SIZEOVER!!!!\n\n\n\n");

            // top is the start of the file, and each table is found by seeking to top plus its
            // header offset, so the three tables may sit in any order after the header.
            BytePtr p = (BytePtr)read_buff;
            int top = p.pos;

            m_pHeader = new MONSTER_HABITAT_HEADER();
            m_pHeader.Load(ref p);

            p.pos = top + m_pHeader.cDataOffset;
            // Record counts come from the header, and the lookup loops use the same header counts,
            // so arrays and loops stay in step.
            m_pData = new MONSTER_HABITAT_DATA[m_pHeader.cDataCount];
            for (int i = 0; i < m_pData.Length; ++i)
            {
                m_pData[i].Load(ref p);
            }

            p.pos = top + m_pHeader.cAreaDataOffset;
            m_pAreaData = new MONSTER_HABITAT_AREA_DATA[m_pHeader.cAreaDataCount];
            for (int i = 0; i < m_pAreaData.Length; ++i)
            {
                m_pAreaData[i].Load(ref p);
            }

            p.pos = top + m_pHeader.cEventTileDataOffset;
            m_pEventTileData = new MONSTER_EVENT_TILE_DATA[m_pHeader.cEventTileDataCount];
            for (int i = 0; i < m_pEventTileData.Length; ++i)
            {
                m_pEventTileData[i].Load(ref p);
            }
        }
    }

    public CVersionInfo GetVersionInfo()
    {
        // Returns null before a successful Load.
        return m_pHeader != null ? m_pHeader.VersionInfo : null;
    }

    public MONSTER_HABITAT_DATA[] GetData()
    {
        return m_pData;
    }

    /// <summary>
    /// モンスターの生息エリア番号を昇順で取得する
    /// </summary>
    /// <returns>取得したエリア数</returns>
    public int GetHabitatByMonster(int unit_id, ref short[] p_area_list, int list_num_max)
    {
        // The whole output range is filled with -1 first, so entries after the returned count read
        // -1; p_area_list must hold at least list_num_max entries.
        for (int i = 0; i < list_num_max; ++i)
        {
            p_area_list[i] = -1;
        }

        BTL_MONSTER_PARAM param = dq_battle_data.btlMonsterParam.GetMonsterParam(unit_id);
        // An unknown unit_id returns 0 with the list left all -1.
        if (!(bool)param)
        {
            return 0;
        }

        // Matching is by book_id, not unit_id, so every habitat entry whose monster shares this
        // monster's book entry adds its areas.
        int bookId = param.book_id;
        int count = 0;
        for (int i = 0; i < m_pHeader.cDataCount; ++i)
        {
            MONSTER_HABITAT_DATA data = m_pData[i];
            BTL_MONSTER_PARAM dataParam = dq_battle_data.btlMonsterParam.GetMonsterParam(data.unit_id);
            if (!(bool)dataParam)
            {
                continue;
            }
            if (dataParam.book_id != bookId)
            {
                continue;
            }

            // Several area entries can share an area_code, and each matching one adds its area_no.
            for (int j = 0; j < m_pHeader.cAreaDataCount; ++j)
            {
                MONSTER_HABITAT_AREA_DATA area = m_pAreaData[j];
                if (area.area_code != data.area_code)
                {
                    continue;
                }

                int areaNo = area.area_no;
                bool exists = false;
                int insertPos = count;
                // Insertion keeps the list ascending and free of duplicates. With [3, 7] and
                // areaNo 5, the loop finds 7 > 5 at k = 1, shifts 7 to index 2 and writes 5,
                // giving [3, 5, 7]. An areaNo of 7 is found and skipped, and 9 finds no larger
                // entry and is appended at count.
                for (int k = 0; k < count; ++k)
                {
                    if (p_area_list[k] == areaNo)
                    {
                        exists = true;
                        break;
                    }
                    if (p_area_list[k] > areaNo)
                    {
                        // 挿入位置を空ける
                        insertPos = k;
                        for (int m = count - 1; m >= insertPos; --m)
                        {
                            p_area_list[m + 1] = p_area_list[m];
                        }
                        break;
                    }
                }

                if (!exists)
                {
                    p_area_list[insertPos] = (short)areaNo;
                    ++count;
                    if (count >= list_num_max)
                    {
                        return count;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// エリアに生息するモンスターを図鑑番号順で取得する(結果はユニークIDに変換)
    /// </summary>
    /// <returns>取得したモンスター数</returns>
    public int GetHabitatByArea(int area_no, ref short[] p_monster_list, int list_num_max)
    {
        int count = 0;
        for (int i = 0; i < list_num_max; ++i)
        {
            p_monster_list[i] = -1;
        }

        // Several area entries may carry the same area_no, so the monsters of every matching
        // area_code are gathered.
        for (int i = 0; i < m_pHeader.cAreaDataCount && count < list_num_max; ++i)
        {
            MONSTER_HABITAT_AREA_DATA area = m_pAreaData[i];
            if (area.area_no != area_no)
            {
                continue;
            }

            int areaCode = area.area_code;
            for (int j = 0; j < m_pHeader.cDataCount; ++j)
            {
                MONSTER_HABITAT_DATA data = m_pData[j];
                if (data.area_code != areaCode)
                {
                    continue;
                }

                BTL_MONSTER_PARAM param = dq_battle_data.btlMonsterParam.GetMonsterParam(data.unit_id);
                if (!(bool)param)
                {
                    continue;
                }

                // Monsters are collected by book_id using the same sorted, duplicate-free
                // insertion as GetHabitatByMonster, so variants sharing a book entry appear once.
                int bookId = param.book_id;
                bool exists = false;
                int insertPos = count;
                for (int k = 0; k < count; ++k)
                {
                    if (p_monster_list[k] == bookId)
                    {
                        exists = true;
                        break;
                    }
                    if (p_monster_list[k] > bookId)
                    {
                        // 挿入位置を空ける
                        insertPos = k;
                        for (int m = count - 1; m >= insertPos; --m)
                        {
                            p_monster_list[m + 1] = p_monster_list[m];
                        }
                        break;
                    }
                }

                if (!exists)
                {
                    p_monster_list[insertPos] = (short)bookId;
                    ++count;
                    if (count >= list_num_max)
                    {
                        break;
                    }
                }
            }
        }

        // 図鑑番号をユニークIDに変換
        for (int i = 0; i < count; ++i)
        {
            // Book numbers are replaced in place by the unique_id of that book's monster, keeping
            // book order; a book number with no parameter becomes -1, so entries within count can
            // be -1.
            int uniqueId = -1;
            BTL_MONSTER_PARAM param = dq_battle_data.btlMonsterParam.GetMonsterParamForBook(p_monster_list[i]);
            if ((bool)param)
            {
                uniqueId = param.unique_id;
            }
            p_monster_list[i] = (short)uniqueId;
        }
        return count;
    }

    /// <summary>
    /// タイルIDからエリア番号を取得する
    /// </summary>
    /// <returns>見つからなければ-1</returns>
    public int GetAreaNo(int tile_id)
    {
        // The default area code is the tile id divided by 100 (tile 1234 gives 12); an event tile
        // entry with exactly this id overrides it with its own area_code.
        int areaCode = tile_id / 100;
        for (int i = 0; i < m_pHeader.cEventTileDataCount; ++i)
        {
            MONSTER_EVENT_TILE_DATA tile = m_pEventTileData[i];
            if (tile.event_tile_id == tile_id)
            {
                areaCode = tile.area_code;
                break;
            }
        }

        // The first area entry with that code wins, and -1 is returned when none match.
        for (int i = 0; i < m_pHeader.cAreaDataCount; ++i)
        {
            MONSTER_HABITAT_AREA_DATA area = m_pAreaData[i];
            if (area.area_code == areaCode)
            {
                return area.area_no;
            }
        }
        return -1;
    }
}
