/*
 * Reads two config scripts into static tables, then answers queries from them. GetFieldSaveInfo
 * finds an autosave point's map, position and facing, and GetSaveMapName finds a map's display
 * title. Load must run first, because both lookups scan tables that only the script callbacks
 * fill. Each script first hits the "MN" tag, which allocates a table of the given size and resets
 * its counter, then one "M" tag per entry, which fills the next slot. The MakeSaveNameID methods
 * do not use the tables: they turn encounter numbers, field codes, ship landing function names and
 * map names into numeric IDs, each offset by its own constant.
 */
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------
//  [概要]
//    Save可能な座標リスト
//----------------------------------------------
public static class FieldSaveInfo
{
    // 遭遇エンカウントセーブ対応番号(１００パターンを1つとして下２桁は考慮しない)
    const int SaveNameOffset_Encount   = 10000;

    // 移動禁止セーブ対応番号(指定された番地をＦｉｅｌｄＣｏｄｅとして行数＋番地でＩＤとする)
    const int SaveNameOffset_FieldCode = 300000;

    // フィールド切り替えで無いセーブ地点(場所に依存しない)
    const int SaveNameOffset_NonMapNo  = 30000;

    // シップ片(パターン数増えると使えなくなるゾ!)
    const int SaveNameOffset_ShipFunc  = 40000;
    //--------------------------------

    public const int MapTitle_BattleRode = 1053;
    public const int MapTitle_Mori       = 1055;

    /// <summary>
    /// SaveInfoNum counts the filled SaveInfo slots, and lookups scan only that many entries rather
    /// than the whole array.
    /// </summary>
    static short   SaveInfoNum;
    static SAVE_INFO[]  SaveInfo;
    static SAVE_NAME[]  SaveName;
    static Dictionary<string, int> aes;
    
    //========================================
    //    セーブデータを読み込む
    //========================================
    public static void     Load(BytePtr read_buf,mgCStack stack, int LangCode)
    {
        FileBytePtr abuf;
        int         size;

        abuf = (FileBytePtr)mloop.AlignAddress(read_buf);

        // If the autosave file fails to load, neither table is rebuilt; if only the save-name file
        // fails, SaveInfo is filled but SaveName keeps whatever it held before.
        if(!@file.LoadFile2( "map/autosave.cfg", ref abuf, out size)) return;
        {
            CScriptInterpreter  itp = new CScriptInterpreter();

            itp.SetTag(spi_tag_dqLoadSaveInfo);  
            itp.SetScript( (BytePtr)abuf,size);
            itp.Run();

            // The second file is loaded into the same abuf, so this load happens only after the
            // autosave script has finished running.
            if(!lang_func.LoadFile2_Lang( "map/savename.cfg", ref abuf, out size)) return;
            itp.SetTag(spi_tag_dqLoadSaveName);
            itp.SetScript( (BytePtr)abuf,size);     
            itp.Run();
        }
    }

    //========================================
    //    最新セーブ位置を返す
    //========================================
    public static FIELD_SAVE_INFO GetFieldSaveInfo( int autoSaveNo, bool reverseFlag )
    {
        int     i;

        for( i =  0; i < SaveInfoNum;i ++ ){
            if( SaveInfo[i].num == autoSaveNo ){
                FIELD_SAVE_INFO st;
                st = new FIELD_SAVE_INFO();

                st.mapName = SaveInfo[i].mapName;
                st.mapNo   = SaveInfo[i].mapNo;
                st.pos     = SaveInfo[i].pos;
                st.rot     = SaveInfo[i].rot;

                // The facing is turned by adding 3.14 to the stored rotation, and the result is
                // not wrapped back into any range.
                if (reverseFlag)
                {
                    st.rot += 3.14f;
                }

                //贔屓コード非常に連動性が高いので注意
                if ( st.mapNo == MapTitle_BattleRode )
                {
                    // Map 1053 is redirected to MapTitle_Mori whenever the monster team story
                    // progress is anything other than TEAM1; the position and rotation stay those
                    // of the 1053 entry.
                    if( user_monsteam.CheckMonsterTeamProgress() != user_monsteam.MONS_STORY_PROG.TEAM1 )
                    {
                        st.mapNo = MapTitle_Mori;
                    }
                }
                return st;
            }
        }
        // Returns null when no entry has that number, so callers must check the result.
        return null;
    }

    //========================================
    //--------内部関数-------------------------
    static int  mSAVE_INFO_NUM(SPI_STACK st,int n)
    {
        SaveInfo = null;
        // cnt comes from the script's "MN" line and sets how many "M" entries the table holds.
        int cnt = strinput.spiGetStackInt(st++);

        SaveInfoNum = 0;
        SaveInfo = mg_memory.NEW_TABLE<SAVE_INFO>(null,cnt);
        return(1);
    }
    static int  mSAVE_INFO(SPI_STACK st,int n)  
    {
        // Entries are stored in script order, and each "M" tag reads its arguments as number, map
        // number, map name, x, y, z and rotation.
        SAVE_INFO   sdt = SaveInfo[SaveInfoNum++];
        float x,y,z;

        sdt.num   =    strinput.spiGetStackInt(st++);
        sdt.mapNo =    strinput.spiGetStackInt(st++);
        sdt.mapName =  strinput.spiGetStackString(st++);

        x =   strinput.spiGetStackFloat(st++);
        y =   strinput.spiGetStackFloat(st++);
        z =   strinput.spiGetStackFloat(st++);
        sdt.pos.Set(x,y,z);

        sdt.rot = strinput.spiGetStackFloat(st++);
        return(1);
    }
    static int  mSAVE_NAME_NUM(SPI_STACK st,int n)
    {
        SaveName = null;
        int cnt = strinput.spiGetStackInt(st++);

        SaveNameNum = 0;
        SaveName = mg_memory.NEW_TABLE<SAVE_NAME>(null,cnt);
        return(1);
    }
    static int  mSAVE_NAME(SPI_STACK st,int n)  
    {
        // Title entries read a map number and then a title string, in script order.
        SAVE_NAME   sdt = SaveName[SaveNameNum++];

        sdt.mapNo =    strinput.spiGetStackInt(st++);
        sdt.mapTitle = strinput.spiGetStackString(st++);        
        return(1);
    }

    //========================================
    //----セーブ制御用のID生成-----------
    //========================================
    public static int  MakeSaveNameID_FromEncountNo( int encountNo )
    {
        // Integer division drops the last two digits, so 12345 gives 12300 and the ID 22300, and
        // every encounter in that hundred-block shares one ID.
        int     part = encountNo/100*100;
        return SaveNameOffset_Encount + part;
    }

    public static int  MakeSaveNameID_FromFieldCode( string map_name )
    {
        int             fieldCord;
        int             blkIdx;
        int             part;
        FIELD_AREA      worldID;

        fieldCord    = dq_fieldmap.GetFieldCord( map_name );            
        worldID      = dq_fieldmap.GetFieldActiveWorldID();
        
        FLDMEM_MAPTABLE wp           = field_sub.GetMemMapTable( fieldCord, worldID );
        
        blkIdx = 0;
        // The sixth character of the block name picks a digit: 'a' gives 1, 'c' gives 3, and
        // anything past 'i' is capped at 9. Names shorter than six characters use 0.
        if (wp.block_name.Length >= 6)
        {
            blkIdx = (wp.block_name[5] - 'a') + 1;
            if (blkIdx > 9)
            {
                blkIdx = 9;
            }
        }
        
        // Example: field code 12 with block digit 3 gives part 123 and the ID 300123.
        part = fieldCord*10 + blkIdx ;

        return SaveNameOffset_FieldCode + part; 
    }
    
    public static int  MakeSaveNameID_FromShipFunc( string func_name )
    {
        Debug.Assert( func_name.StartsWith("ship_land") );
        Debug.Assert( !(func_name[9] == '_') );

        int     mapNo;

        // Character 9 is the first one after "ship_land". A digit means the rest is parsed whole,
        // so "ship_land5" gives the ID 40005. A letter gives head 20 or more, followed by the next
        // two digits, so "ship_landb07" gives 21*100+7 = 2107 and the ID 42107.
        if ('0' <= func_name[9] && func_name[9] <= '9' ){
            mapNo = int.Parse( func_name.Substring(9) );
        }else if( 'a' <= func_name[9] && func_name[9] <= 'z' ) {
            int     head   = ( func_name[9] - 'a' ) + 20;
            int     number = int.Parse( func_name.Substring( 10,2 ) );

            mapNo  = head * 100 + number ;
        }else{
            Debug.Assert( false );
            mapNo = 0;
        }
        return SaveNameOffset_ShipFunc + mapNo;
    }

    public static int  MakeSaveNameID_FromNormalMapName( string map_name )
    {
        int     index = -1;
        // Only these two names use the map-number lookup. If it returns a negative index, they
        // fall through to the formula like any other name.
        switch( map_name ){
        case "s02i01":
        case "s02i02":
            index = dq_mapinfo.SearchMapNo( map_name );
            break;
        }
        if( index < 0 ){
            // The first letter and the next two digits build the ID, so "c05..." gives head 3 and
            // number 5, for the ID 30305.
            int     head    = ( map_name[0] - 'a' ) + 1;
            int     number  = int.Parse( map_name.Substring( 1,2 ) );
            index = SaveNameOffset_NonMapNo + head*100+ number;
        }

        return index;
    }    

    //---表示用文字列の取得

    public static string   GetSaveMapName( int mapNo )
    {
        int     i;

        for( i =  0; i < SaveNameNum;i ++ ){
            if( SaveName[i].mapNo == mapNo ){
                return SaveName[i].mapTitle;
            }                
        }
        // When no title is loaded, the fallback text includes the number, so 1055 gives "no.1055
        // NoName".
        return "no." + mapNo + " NoName";
    }
    
    static short            SaveNameNum;

    static readonly SPI_TAG_PARAM[] spi_tag_dqLoadSaveInfo = {
        new SPI_TAG_PARAM("MN",new SPI_FUNC(mSAVE_INFO_NUM)),
        new SPI_TAG_PARAM("M", new SPI_FUNC(mSAVE_INFO)),
    };
    
    /// <summary>
    /// Uses the same tag names as the autosave table but is bound to the title callbacks, so both
    /// scripts follow one MN-then-M format.
    /// </summary>
    static readonly SPI_TAG_PARAM[] spi_tag_dqLoadSaveName = {
        new SPI_TAG_PARAM("MN",new SPI_FUNC(mSAVE_NAME_NUM)),
        new SPI_TAG_PARAM("M", new SPI_FUNC(mSAVE_NAME)),
    };
}
