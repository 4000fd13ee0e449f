/*
 * Holds the current language and the word data used to build localized names. LoadWordTable runs a
 * word script twice through CScriptInterpreter: the first pass counts keywords and the second
 * fills pWordTable. Each pass records where each category starts in _WordTableOffset and how many
 * words it has in _WordTableOffsetNum, and every word is then hashed by its singular form.
 * LoadWordArticle reads the article lists into pWordArticleTable with the same count-then-fill
 * approach. Lookups turn a game id into a table index through the category offsets, and
 * GetSystemWord joins an article with a singular or plural noun. The file loaders add the language
 * code to a path and can retry with LANG_USA.
 */
using System.Text;
using UnityEngine;

public static class lang_func
{
  /// <summary>
  /// Number of hash buckets; get_hash_id reduces a word's character sum modulo this value.
  /// </summary>
  private const int WORD_HASH_NUM = 32;
  /// <summary>
  /// Count of article lists, one for each eARTICLETYPE_ID value below ARTICLETYPE_MAX.
  /// </summary>
  private const int _WordArticleOffsetNum = 4;
  private static WORD_INFO[] pWordTable;
  private static ushort WordTableNum;
  /// <summary>
  /// Set to 0 while keywords are counted and to 1 while pWordTable is filled; _baseword_Keyword
  /// stores data only in mode 1.
  /// </summary>
  private static int spiAnalyzeMode;
  /// <summary>
  /// Index of the next keyword during a script pass; after the second pass it equals the number of
  /// table entries.
  /// </summary>
  private static int spiTotalKeywordNum;
  /// <summary>
  /// Category slot of the words being read, used to count words per category.
  /// </summary>
  private static int spiAnalyzeID;
  private static eDQ_LANG_CODE LanguageCode = eDQ_LANG_CODE.LANG_USA;
  private static WORD_HASH[] WordHashTable = new WORD_HASH[WORD_HASH_NUM];
  public static WORD_ARTICLE[][] pWordArticleTable = new WORD_ARTICLE[_WordArticleOffsetNum][];
  public static byte[] pWordArticleTableNum = new byte[_WordArticleOffsetNum];

  /// <summary>
  /// The order matches eWRD_OFFSET from WRD_OFFSET_ITEM to WRD_OFFSET_ACTION_EX, so a matching
  /// name's index is its category slot; the trailing null ends the search loop.
  /// </summary>
  private static string[] category_str = new string[] { "Items", "Monsters", "Actions", "Misc.", "Monsters(P)", "Monsters(Sp)", "Infamous Monsters", "Actions_Ex", null };
  /// <summary>
  /// Start index of each category in pWordTable, -1 until that category's tag is read.
  /// </summary>
  private static short[] _WordTableOffset = new short[(int)eWRD_OFFSET.WRD_OFFSET_NUM];
  private static short[] _WordTableOffsetNum = new short[(int)eWRD_OFFSET.WRD_OFFSET_NUM];

  private static eDQ_LANG_CODE DefaultDq8Lang = eDQ_LANG_CODE.LANG_USA;
  /// <summary>
  /// Pairs of SystemLanguage and language code: even slots hold the system language and odd slots
  /// the code. Chinese appears twice, so a lookup by system language always stops at the first
  /// Chinese pair.
  /// </summary>
  private static byte[] convert_table = {
    (byte)SystemLanguage.English, (byte)eDQ_LANG_CODE.LANG_USA,
    (byte)SystemLanguage.French, (byte)eDQ_LANG_CODE.LANG_FRA,
    (byte)SystemLanguage.Chinese, (byte)eDQ_LANG_CODE.LANG_KAN,
    (byte)SystemLanguage.Chinese, (byte)eDQ_LANG_CODE.LANG_HAN,
    (byte)SystemLanguage.Korean, (byte)eDQ_LANG_CODE.LANG_KOR,
    };

  /// <summary>
  /// Maps script tags to handlers: WJ starts a category and W adds one word.
  /// </summary>
  private static SPI_TAG_PARAM[] spi_tag_baseSystemWordScript = {
    new SPI_TAG_PARAM("WJ", new SPI_FUNC(_baseword_Category)),
    new SPI_TAG_PARAM("W", new SPI_FUNC(_baseword_Keyword)),
  };

  public static void SetLanguageCode(eDQ_LANG_CODE lang, bool isReload = true)
  {
    LanguageCode = lang;

    // Only codes found in the odd slots of convert_table are kept; any other code, such as
    // LANG_NIPPON, is replaced by DefaultDq8Lang.
    int i = 0;
    for (; i < convert_table.Length; i += 2)
    {
      if (convert_table[i + 1] == (int)LanguageCode)
      {
        break;
      }
    }
    if (i == convert_table.Length)
    {
      LanguageCode = DefaultDq8Lang;
    }

    TouchGUILocalization.ChangeLanguage(LanguageCode);

    // When isReload is false, only the code and the localization language change; LoadingSlime and
    // UrgeSaving are not reloaded.
    if (isReload) {
      LoadingSlime.Reload();
      UrgeSaving.Reload();
    }
  }

  public static eDQ_LANG_CODE GetLanguageCode()
  {
    return LanguageCode;
  }
  public static eDQ_LANG_CODE GetPS2SettingLanguage()
  {
    int i;
    SystemLanguage lang_j = Application.systemLanguage;
    eDQ_LANG_CODE lang_code = DefaultDq8Lang;
    // Finds the first pair whose system language matches the device setting; an unmatched language
    // keeps DefaultDq8Lang.
    for (i = 0; i < convert_table.Length; i += 2)
    {
      if ((int)lang_j != convert_table[i])
        continue;
      lang_code = (eDQ_LANG_CODE)convert_table[i + 1];
      break;
    }

    if (lang_code == eDQ_LANG_CODE.LANG_NIPPON)
    {
      lang_code = eDQ_LANG_CODE.LANG_USA;
    }

    // The Chinese lookup always yields LANG_KAN, so the platform setting chooses the code: 0
    // selects LANG_HAN, 1 keeps LANG_KAN, and any other value logs a warning and keeps LANG_KAN.
    if (lang_code == eDQ_LANG_CODE.LANG_KAN)
    {
      int chinese_setting = LanguageSettingAPI.GetChineseLanguageSetting();
      switch (chinese_setting)
      {
      case 0:
        lang_code = eDQ_LANG_CODE.LANG_HAN;
        break;
      case 1:
        lang_code = eDQ_LANG_CODE.LANG_KAN;
        break;
      default:
        Debug.LogWarning("Unknown Language Setting:" + chinese_setting + ":" + lang_code);
        break;
      }
    }
    return lang_code;
  }

  //---------------------------------------------------------------------------
  // @.                    言語データ変換
  //---------------------------------------------------------------------------
  private enum LNG_TXT_ARG
  {
    BEGIN=0,
    MODE=BEGIN,

    SINGLE=BEGIN,
    PLURAL=SINGLE+1,

    ARTICLE_1=PLURAL+1,
    ARTICLE_2,
    ARTICLE_3,
    ARTICLE_4,
    ARTICLE_SEXID,
    MAX,
  };
  //---------------------------------------------------------------------------
  /* @func   言語データ変換                                                 */
  /* @note   改行ｺｰﾄﾞなどは事前に変換してください。                            */
  /*---------------------------------------------------------------------------*/
  public static void convert_lang_article( string buff, int file_size, int analyze_mode, mgCStack stack )
  {
    // The end position is passed in, and begin advances line by line until it reaches that end.
    int begin = 0;
    int data_end = file_size;
    int id=-1;
    int cntLineInTxt = 0;

    // Each line is split on tabs and only its first column is used. A line that starts with "[["
    // opens the next list, so lists are numbered from 0 in the order their headers appear.
    while (begin < data_end) {
      string[] tab_null = null;
      begin = GetLineTab(out tab_null, buff, begin, data_end);
      if (tab_null[0].IndexOf("[[") == 0) {
        id++;
        cntLineInTxt = 0;
        continue;
      }
      // Mode 0 counts the lines of each list in pWordArticleTableNum, and mode 1 stores each
      // line's first column. Mode 0 has to run first because it is the step that allocates the
      // lists.
      if (analyze_mode == 1) {
        pWordArticleTable[id][cntLineInTxt].m_article = tab_null[0];
      } else if (analyze_mode == 0) {
        pWordArticleTableNum[id]++;
      }
      cntLineInTxt++;
    }
    // After counting, each list is allocated with exactly its counted size, and mode 1 then fills
    // it index by index.
    if (analyze_mode == 0) {
      for (int i = 0; i < _WordArticleOffsetNum; i++) {
        pWordArticleTable[i] = mg_memory.NEW_sTABLE < WORD_ARTICLE>(null, pWordArticleTableNum[i]);
      }
    }
  }

  //---------------------------------------------------------------------------
  private enum eARTICLETYPE_ID
  {
    /// <summary>
    /// Indexes of the article lists, in file order: singular definite, singular indefinite, plural
    /// definite, plural indefinite.
    /// </summary>
    ARTICLETYPE_SINGULAR_DEF = 0,
    ARTICLETYPE_SINGULAR_INDEF = ARTICLETYPE_SINGULAR_DEF + 1,
    ARTICLETYPE_PLURAL_DEF = ARTICLETYPE_SINGULAR_INDEF + 1,
    ARTICLETYPE_PLURAL_INDEF = ARTICLETYPE_PLURAL_DEF + 1,
    ARTICLETYPE_MAX = ARTICLETYPE_PLURAL_INDEF + 1,
  };
  /// <summary>
  /// WRD_OFS_MISC_PLAYER and WRD_OFS_MISC_MONSTERS are offsets inside the Misc. category, not
  /// category slots, which is why they repeat the values 0 and 4.
  /// </summary>
  private enum eWRD_OFFSET
  {
    WRD_OFFSET_NONE = -1,
    WRD_OFFSET_ITEM = 0,
    WRD_OFFSET_MONS = 1,
    WRD_OFFSET_ACTION = 2,
    WRD_OFFSET_MISCS = 3,
    WRD_OFFSET_MONS_PARTYMONS = 4,
    WRD_OFFSET_MONS_SP = 5,
    WRD_OFFSET_MONS_TRUENAME = 6,
    WRD_OFFSET_ACTION_EX = 7,
    WRD_OFFSET_NUM,
    WRD_OFS_MISC_PLAYER = 0,
    WRD_OFS_MISC_MONSTERS = 4,
  };

  //---------------------------------------------------------------------------
  // スクリプトからワードテーブル作成
  //---------------------------------------------------------------------------
  private static int _baseword_Category(SPI_STACK st, int n)
  {
    // The category name is the tag's first argument. When it is missing, the tag does nothing but
    // still returns 1.
    string str = strinput.spiGetStackString(st++);
    int i;
    if (str == null)
    {
      return 0;
    }

    // An unknown name leaves spiAnalyzeID on the previous category, so the words that follow are
    // counted there.
    for (i = 0; category_str[i] != null; i++)
    {
      if (!category_str[i].Equals(str))
        continue;
      // The current keyword count is the index that the category's first word will get; for
      // example, 120 words read so far gives a start of 120.
      _WordTableOffset[i] = (short)spiTotalKeywordNum;    // 各カテゴリの開始位置を記録
      spiAnalyzeID = i;
      break;
    }
    return 1;
  }
  //---------------------------------------------------------------------------
  private static int _baseword_Keyword(SPI_STACK st, int n)
  {
    // In mode 0 only the keyword counter advances, which sizes the table for the second pass.
    if (spiAnalyzeMode == 1)
    {
      WORD_INFO tp = pWordTable[spiTotalKeywordNum];
      string pstr;
      int i, j;
      bool isSet;
      WORD_INFO[] tmp;

      // The two string arguments are the singular and plural forms, stored in m_word[0] and
      // m_word[1].
      for (i = 0; i < 2; i++)
      {
        isSet = false;
        pstr = strinput.spiGetStackString(st++);

        // 今回読み込んだ単語内での重複チェック
        for (j = 0; j < i; j++)
        {
          // When the plural equals the singular, the plural slot reuses the singular's string
          // instance.
          if (pstr.Equals(tp.m_word[j]))
          {
            tp.m_word[i] = tp.m_word[j];
            isSet = true; //被ったポインタを設定
            break;
          }
        }
        if (isSet)
          continue;
        {
          // 今までの単語情報との重複チェック
          tmp = pWordTable;
          // Otherwise the two forms of every earlier word are searched, and the first equal string
          // instance is shared, so identical spellings across entries refer to one string.
          int n_tmp = 0;
          for (j = 0; j < spiTotalKeywordNum; j++)
          {
            n_tmp = j;
            for (int k = 0; k < 2; k++)
            {
              if (!pstr.Equals(tmp[n_tmp].m_word[k]))
                continue;
              isSet = true;
              tp.m_word[i] = tmp[n_tmp].m_word[k];//被ったポインタを設定
              break;
            }
            if (isSet)
              break;
          }

          if (!isSet)
          {
            tp.m_word[i] = pstr;//被らなかったのでポインタにセット
          }
        }
      }

      // Five numbers follow the two strings. The first four are the entry indexes in the singular
      // definite, singular indefinite, plural definite and plural indefinite article lists, which
      // GetArticleWord reads; the fifth is a parameter.
      tp.bit1_def = (byte)strinput.spiGetStackInt(st++); //def
      tp.bit1_defn = (byte)strinput.spiGetStackInt(st++); //defn
      tp.bit2_def = (byte)strinput.spiGetStackInt(st++); //def                
      tp.bit2_defn = (byte)strinput.spiGetStackInt(st++); //defn
      tp.bit_param1 = (byte)strinput.spiGetStackInt(st++); //param1

      // Counts words per category; GetSystemHaikaiMonsName uses this count as its bound.
      _WordTableOffsetNum[spiAnalyzeID]++;     // 単語カウンタ
    }
    spiTotalKeywordNum++;
    return 1;
  }
  //---------------------------------------------------------------------------
  // @.[スクリプトからワードテーブル作成]
  //---------------------------------------------------------------------------
  private static void baseSystemWordScript(BytePtr file_adr,int file_size,mgCStack stack)
  {
    // Offsets and counts are reset before each pass because the category tags write them again as
    // they are read.
    WordTableNum=0;
    for(int i=0; i<(int)eWRD_OFFSET.WRD_OFFSET_NUM; i++)
    {
      _WordTableOffset[i]    = -1;
      _WordTableOffsetNum[i] = 0;
    }
    InitWordHash(stack);

    //①単語数をカウント
    spiAnalyzeMode=0;
    spiTotalKeywordNum=0;
    spiAnalyzeID=0;
    CScriptInterpreter spi=new CScriptInterpreter();
    spi.SetTag(spi_tag_baseSystemWordScript);
    spi.SetScript(file_adr,file_size);
    spi.Run();

    //スクリプトの単語数分の領域を作成
    pWordTable=mg_memory.NEW_TABLE<WORD_INFO>(null,spiTotalKeywordNum);

    // The table is sized from the first pass's count, so the second pass's writes at
    // spiTotalKeywordNum stay in range only while both passes read the same script.
    for(int i=0;i<spiTotalKeywordNum;i++)
    {
      pWordTable[i].m_word[0] = null;
      pWordTable[i].m_word[1] = null;
    }

    // ②再度解析、割り当て
    WordTableNum = 0;//念のため
    for(int i=0; i<(int)eWRD_OFFSET.WRD_OFFSET_NUM; i++)
    {
      _WordTableOffset[i]    = -1;
      _WordTableOffsetNum[i] = 0;
    }
    spiAnalyzeMode=1;
    spiTotalKeywordNum=0;
    spiAnalyzeID=0;
    CScriptInterpreter spi2=new CScriptInterpreter();
    spi2.SetTag(spi_tag_baseSystemWordScript);
    spi2.SetScript(file_adr,file_size);
    spi2.Run();
    // WordTableNum becomes the table size and bounds every lookup in GetSystemWordInfo.
    WordTableNum=(ushort)spiTotalKeywordNum;
  }
  //---------------------------------------------------------------------------
  // @.[カタい冠詞]
  //---------------------------------------------------------------------------
  public static void LoadWordArticle(mgCStack stack, BytePtr file_adr, int file_size)
  {
    // wordArticle
    for (int i = 0; i < _WordArticleOffsetNum; i++)
    {
      // Clearing the lists first makes each call rebuild them. The whole file is then decoded as
      // UTF-8 so that both passes scan the same string.
      pWordArticleTable[i] = null;
      pWordArticleTableNum[i] = 0;
    }

    // 一度に変数編成を整えるため一時的にStringに変換
    string buff = System.Text.Encoding.GetEncoding("utf-8").GetString(file_adr.bytes, file_adr.pos, file_size);
    // Passing buff.Length as the end makes both passes cover every character of the decoded text.
    convert_lang_article(buff, buff.Length, 0, stack);
    convert_lang_article(buff, buff.Length, 1, stack);
  }
  //---------------------------------------------------------------------------
  // @.[ワードテーブルの読み込み]
  //---------------------------------------------------------------------------
  public static void LoadWordTable(mgCStack stack, BytePtr file_adr, int file_size)
  {
    // When either check fails, the word table and hash are left as they were.
    if (!stack || !file_adr)
    {
      return;
    }

    baseSystemWordScript(file_adr, file_size, stack);

    // 単語ハッシュ作成
    int hashCnt = 0;
    // Every word is added to the hash under its singular form, in table order.
    for (int i = 0; i < WordTableNum; i++)
    {
      AddWordHash(stack, pWordTable[hashCnt]);
      hashCnt++;
    }
  }
  //---------------------------------------------------------------------------
  private static WORD_INFO GetSystemWordInfo(int id)
  {
    if (null == pWordTable)
    {
      return null;
    }

    // Ids outside 0 to WordTableNum - 1 return null, so a category offset plus an id that falls
    // outside the table yields null rather than an exception.
    if ((id < 0) || (WordTableNum <= id))
    {
      return null;
    }
    int x = id;
    return pWordTable[x];
  }
  //---------------------------------------------------------------------------
  public static int GetSystemWord(out string buff, int word_id)
  {
    buff = null;
    WORD_INFO wInfo = GetSystemWordInfo(word_id);
    if (wInfo == null)
    {
      return 0;
    }
    // Only the singular form is returned.
    buff = wInfo.m_word[0];
    return 1;
  }
  /********************************************************/
  //■wordtable(単語)から冠詞や複数形を取得
  /********************************************************/
  public static int GetSystemWord( out string buff,
    int word_id,
    int article ,
    int num ,
    eWORD_INFO_KAKU_GER kaku=default(eWORD_INFO_KAKU_GER)
  )
  {
    buff = null;
    WORD_INFO wInfo = GetSystemWordInfo(word_id);
    if (wInfo == null)
    {
      return 0;
    }
    // The word is resolved to its singular spelling and then looked up again through the hash,
    // which returns the first entry hashed with that spelling.
    return GetSystemWord(out buff, wInfo.m_word[0], article, num, kaku);
  }
  public static int GetSystemWord( out string buff,
    string base_keyword,
    int article,
    int num,
    eWORD_INFO_KAKU_GER kaku = default(eWORD_INFO_KAKU_GER)
  )
  {
    buff = null;

    // The lookup is by spelling and retries in lower case. An unknown word logs an error and
    // returns 0 with buff left null.
    WORD_INFO wInfo = SearchHashWordInfo(base_keyword);
    if (wInfo == null)
    {
      Debug.LogError("WORD_INFO*  GetSystemWord is ERROR!!!! : " + base_keyword);
      return 0;
    }

    string gender_descriptionWord=string.Empty;
    string target_keyword = string.Empty;

    // Any num above 1 selects the plural form m_word[1] and the plural article lists; 0 and 1 use
    // the singular.
    int iSG_PL = 0;
    //num>1:複数形を適用
    if (1 < num)
    {
      iSG_PL = 1;
    }

    // Article 2 gives the noun alone and article 1 uses a definite article; any other value uses
    // an indefinite one. For example, article 0 with num 3 takes the plural indefinite article at
    // index bit2_defn.
    if (article == 2)
    {
    message.StrCopy_NounConv( wInfo.m_word[iSG_PL], ref target_keyword, -1, (int)kaku, 1 );
    }
    else if (article == 1)
    {
      message.StrCopy_ArtConv(GetArticleWord(wInfo, num, 1), ref gender_descriptionWord, 0, (1 < num) ? 1 : 0, (int)kaku);
      message.StrCopy_NounConv(wInfo.m_word[iSG_PL], ref target_keyword, -1, (int)kaku, 0);
    }
    else
    {
    message.StrCopy_ArtConv( GetArticleWord(wInfo,num,0), ref gender_descriptionWord, 1, (1<num)?1:0,(int)kaku );
    message.StrCopy_NounConv( wInfo.m_word[iSG_PL], ref target_keyword, -1, (int)kaku, 1 );
    }

    // Article values other than 0, 1 and 2 also return the noun without an article.
    if (article == 0 || article == 1)
    {
      //冠詞あり
      buff = gender_descriptionWord + target_keyword;
    }
    else
    {
      //冠詞なし
      buff = target_keyword;
    }
    return 1;
  }
  //---------------------------------------------------------------------------
  //twordでのアイテム名取得
  //文言はユーザデータとは無関係な基本文言設定から得る
  //---------------------------------------------------------------------------
  public static string GetSystemWordItem(int item_id)
  {
    // Item ids are relative to the Items category; for example, item 5 with a category start of 40
    // reads entry 45.
    WORD_INFO wInfo = GetSystemWordInfo(_WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_ITEM] + item_id);
    if (wInfo == null)
    {
      return null;
    }
    return wInfo.m_word[0];
  }
  //---------------------------------------------------------------------------
  //twordでのアイテム名取得
  //文言はユーザデータとは無関係な基本文言設定から得る
  //---------------------------------------------------------------------------
  public static int GetSystemWordItem(out string buff, int item_id)
  {
    buff = GetSystemWordItem(item_id);
    if (buff == null)
    {
      return 0;
    }
    return 1;
  }
  //---------------------------------------------------------------------------
  //twordでのアイテム名取得
  //文言はユーザデータとは無関係な基本文言設定から得る
  //---------------------------------------------------------------------------
  public static int GetSystemWordItem(out string buff,int item_id,int article,int num,int kaku)
  {
    int ret = GetSystemWord(out buff, _WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_ITEM] + item_id, article, num, (eWORD_INFO_KAKU_GER)kaku);
    return ret;
  }


  //---------------------------------------------------------------------------
  // 所持アイテム名を作成(ScriptWord)
  //---------------------------------------------------------------------------
  public static int MakeItemWordString_SGL(out string buff,int item_no,int unit_id)
  {
    buff = null;

    string pName=GetSystemWordItem(item_no);
    if(pName == null)
    {
      return 0;
    }

    int cnt = dq_main.SaveData.UserData.CountNumItemNo(unit_id, item_no);
    // Units below 4, or an item count under 2, get the definite form and all others the indefinite
    // form. num is 1 in both cases, so the singular is used.
    if (unit_id < 4 || cnt < 2)
    {
      GetSystemWordItem(out buff, item_no, 1, 1, 0);
    }
    else
    {
      GetSystemWordItem(out buff, item_no, 0, 1, 0);
    }
    return 1;
  }
  //---------------------------------------------------------------------------
  // 敵の名称を取得
  //---------------------------------------------------------------------------
  public static string GetSystemWordMonsterName(int mons_id)
  {
    int cntMex;
    WORD_INFO wInfo = null;
    // Ids 100 to 499 map into Monsters one past their offset, so 105 reads entry start + 6. Ids
    // 500 to 600 map into Monsters(P) from 0, and 801 to 999 map into Monsters(Sp) from 0. Any
    // other id, including 601 to 800, returns null.
    if ((100 <= mons_id) && (mons_id < 500))
    {
      cntMex = mons_id - 100;
      wInfo = GetSystemWordInfo(_WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MONS] + cntMex + 1);
    }
    else if ((500 <= mons_id) && (mons_id < 601))
    {
      //　武闘会は追加テーブルから
      cntMex = mons_id - 500;
      wInfo = GetSystemWordInfo(_WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MONS_PARTYMONS] + cntMex);
    }
    else if ((801 <= mons_id) && (mons_id < 1000))
    {
      //特殊敵
      cntMex = mons_id - 801;
      wInfo = GetSystemWordInfo(_WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MONS_SP] + cntMex);
    }
    if (wInfo == null)
    {
      return null;
    }
    return wInfo.m_word[0];
  }
  //---------------------------------------------------------------------------
  public static int GetSystemWordMonsterName(out string buff,int mons_id)
  {
    buff = GetSystemWordMonsterName(mons_id);
    if (buff == null)
    {
      return 0;
    }
    return 1;
  }
  //---------------------------------------------------------------------------
  //[word差しにより独自で冠詞付き綴り取得できるCMD]
  //--------------------------------------------------------------------------- 
  public static int GetSystemWordMonsterName( out string buff,
    int mons_id,
    int article,
    int num,
    eWORD_INFO_KAKU_GER kaku
  )
  {
    // The name is resolved first and its spelling is then looked up in the hash. An unmapped id
    // passes null, which leaves buff null and returns 0 without logging.
    string outStr = GetSystemWordMonsterName(mons_id);
    int ret = GetSystemWord(out buff, outStr, article, num, kaku);
    return ret;
  }
  //---------------------------------------------------------------------------
  //@撃破モンリストの名前
  //---------------------------------------------------------------------------

  public static string GetSystemHaikaiMonsName(int unit_id)
  {
    // Ids from 500 up map to Infamous Monsters entries and are checked against that category's
    // word count; for example, 503 reads entry start + 3.
    int cntMix = unit_id - 500;
    if (cntMix < 0 || _WordTableOffsetNum[(int)eWRD_OFFSET.WRD_OFFSET_MONS_TRUENAME] <= cntMix)
      return null;
    WORD_INFO wInfo = GetSystemWordInfo(_WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MONS_TRUENAME] + cntMix);
    if (wInfo == null)
    {
      return null;
    }
    return wInfo.m_word[0];
  }

  public static bool GetSystemHaikaiMonsName(out string buff,int unit_id)
  {
    // This returns true even when no name is found, so callers have to test buff for null.
    buff = GetSystemHaikaiMonsName(unit_id);
    return true;
  }

  //---------------------------------------------------------------------------
  public static string GetSystemWordPlayerName(int unit_id)
  {
    // Player names start at WRD_OFS_MISC_PLAYER inside the Misc. category and are indexed by
    // unit_id.
    WORD_INFO wInfo = GetSystemWordInfo(_WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MISCS] + (int)eWRD_OFFSET.WRD_OFS_MISC_PLAYER + unit_id);
    if (wInfo == null)
    {
      return null;
    }
    return wInfo.m_word[0];
  }

  //回復魔法等で使用する"モンスター"
  //---------------------------------------------------------------------------
  public static string GetSystemWordMonsters()
  {
    WORD_INFO wInfo = GetSystemWordInfo(_WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_MISCS] + (int)eWRD_OFFSET.WRD_OFS_MISC_MONSTERS);
    if (wInfo == null)
    {
      return null;
    }
    return wInfo.m_word[0];
  }
  //---------------------------------------------------------------------------
  // @.[アクション名を取得]
  //---------------------------------------------------------------------------
  public static string GetSystemActionWord(ACTION_LIST_E action_id)
  {
    WORD_INFO wInfo = GetSystemWordInfo(_WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_ACTION] + (int)action_id);
    if (wInfo == null)
    {
      return null;
    }
    return wInfo.m_word[0];
  }
  //---------------------------------------------------------------------------
  // @.[独自アクション名を取得]
  //---------------------------------------------------------------------------
  public static string GetSystemActionExWord(ACTION_LIST_E action_id)
  {
    // Extended action ids are numbered from 2000, so 2003 reads the fourth entry of Actions_Ex.
    int cntWordExAction = (int)action_id - 2000;
    WORD_INFO wInfo = GetSystemWordInfo(_WordTableOffset[(int)eWRD_OFFSET.WRD_OFFSET_ACTION_EX] + cntWordExAction);
    if (wInfo == null)
    {
      return null;
    }
    return wInfo.m_word[0];
  }
  //---------------------------------------------------------------------------
  //単語と冠詞
  public static string GetArticleWord( WORD_INFO wInfo,
    int single_or_plural,
    int defarticle
  )
  {
    if (wInfo == null)
    {
      return null;
    }
    // single_or_plural is a count, and values above 1 select the plural lists. A non-zero
    // defarticle selects a definite list, and the index stored on the word picks the entry in that
    // list.
    if (1 < single_or_plural)
    {
      if (defarticle != 0)
      {
        return pWordArticleTable[(int)eARTICLETYPE_ID.ARTICLETYPE_PLURAL_DEF][wInfo.bit2_def].m_article;
      }
      else
      {
        return pWordArticleTable[(int)eARTICLETYPE_ID.ARTICLETYPE_PLURAL_INDEF][wInfo.bit2_defn].m_article;
      }
    }
    else
    {
      if (defarticle != 0)
      {
        return pWordArticleTable[(int)eARTICLETYPE_ID.ARTICLETYPE_SINGULAR_DEF][wInfo.bit1_def].m_article;
      }
      else
      {
        return pWordArticleTable[(int)eARTICLETYPE_ID.ARTICLETYPE_SINGULAR_INDEF][wInfo.bit1_defn].m_article;
      }
    }
  }
  //@.[単語文字列から名詞変換]

  public static int StrCopy_NounConv(ref string src_ptr, eGER_MINIMACRO_NOUE_P1 param1, eGER_MINIMACRO_NOUE_P2 param2, eGER_MINIMACRO_NOUE_P3 param3)
  {
    // The converted noun replaces src_ptr, and the converter's return value is passed through.
    string dest_ptr=null;
    int ret=message.StrCopy_NounConv( src_ptr,ref dest_ptr,(int)param1,(int)param2,(int)param3);
    src_ptr = dest_ptr;
    return ret;
  }

  public static int ConvertNameLang(string src_ptr, ref string dst_ptr)
  {
    // dst_ptr must be non-null on entry even though it is overwritten. French names go through
    // WriteStr_ConvQuEx; other names are copied, and their length is returned.
    if ((null == src_ptr) || (null == dst_ptr)) return 0;

    if (GetLanguageCode() == eDQ_LANG_CODE.LANG_FRA)
    {
      return message.WriteStr_ConvQuEx(src_ptr, ref dst_ptr);
    }
    dst_ptr = src_ptr;
    return dst_ptr.Length;
  }

  // @.[wordテーブルハッシュTOP]
  // @.[wordテーブルハッシュTOP初期化]
  private static void InitWordHash(mgCStack stack)
  {
    for (int i = 0; i < WORD_HASH_NUM; i++)
    {
      WordHashTable[i] = null;
    }
  }
  private static uint get_hash_id(string name_id)
  {
    // Sums UTF-16 code units; for example, "ab" gives 97 + 98 = 195, and 195 % 32 gives bucket 3.
    uint id = 0;
    for (int i = 0; i < name_id.Length; i++)
    {
      id += name_id[i];
    }
    id = id % WORD_HASH_NUM;
    return id;
  }
  private static void AddWordHash(mgCStack stack, WORD_INFO pInfo)
  {
    if ((null == pInfo) || (null == stack))
    {
      return;
    }
    // Nodes are allocated from the given stack. When allocation fails, an error is logged and the
    // word is left out of the hash.
    WORD_HASH pAdd = mg_memory.mgNEW<WORD_HASH>(stack);
    if (null == pAdd)
    {
      Debug.LogError("pAdd Error");
      return;
    }
    pAdd.next = null;
    pAdd.pWord = pInfo;

    uint id = get_hash_id(pInfo.m_word[0]);

    WORD_HASH pNode = WordHashTable[id];
    if (null == pNode)
    {
      WordHashTable[id] = pAdd;
    }
    else
    {
      // New nodes go at the tail of the chain, so a search meets earlier words first and returns
      // the first one loaded with a given spelling.
      while (null != pNode)
      {
        if (null == pNode.next)
        {
          pNode.next = pAdd;
          break;
        }
        pNode = pNode.next;
      }
    }
  }

  //! @brief 【移植関数】言語ワード情報の検索(仕様上内部で大文字/小文字の置き換えを行う)
  public static WORD_INFO SearchHashWordInfo(string search_word)
  {
    if (search_word != null)
    {
      // The exact spelling is tried first, and the lower-case spelling is searched only when that
      // misses.
      WORD_INFO output = SearchHashWordInfo_Internal(search_word);
      if (output != null)
        return output;
      string search_word_lower = search_word.ToLower();
      return SearchHashWordInfo_Internal(search_word_lower);
    }
    return null;
  }
  private static WORD_INFO SearchHashWordInfo_Internal( string sw )
  {
    WORD_HASH pNode = WordHashTable[get_hash_id(sw)];
    while( pNode != null )
    {
      // Only the singular form is compared, since that is the key used when the word was hashed.
      if( Conversion.strcmp( pNode.pWord.m_word[0], sw ) == 0 )
      {
        return pNode.pWord;
      }
      pNode = pNode.next;
    }
    return null;
  }
  //---------------------------------------------------------------------------
  // @.[言語ファイルのロード関数]
  //---------------------------------------------------------------------------
  private static void ConvertLanguageFilePath(string src, out string dst, eDQ_LANG_CODE lang_code)
  {
    // Codes with an int value of 0 or below leave the path unchanged. Otherwise the code number is
    // inserted before the last dot, so a value of 3 turns "msg.bin" into "msg_3.bin"; a path
    // without a dot is returned unchanged.
    dst = null;

    if (null == src)
    {
      Debug.LogError("null err");
      return;
    }

    // ***************************
    // データファイル名  → データファイル_言語コード
    // 拡張子の前に挿入
    if (0 < (int)lang_code)
    {
      int i = src.LastIndexOf('.');
      if (0 <= i)
      {
        dst = src.Insert(i, "_" + (int)lang_code);
      }
      else
      {
        dst = src;
      }
    }
    else
    {
      dst = src;
    }
  }

  public static void ConvertLanguageFilePath(ref string path, eDQ_LANG_CODE lang_code)
  {
    if (null == path) return;

    string pathLang;
    ConvertLanguageFilePath(path, out pathLang, lang_code);
    path = pathLang;
  }

  //! @brief 【移植関数】言語別ファイルパス出力
  public static void ConvertLanguageFilePath(string src, out string dst)
  {
    ConvertLanguageFilePath(src, out dst, GetLanguageCode());
  }

  //! @brief 【移植関数】言語別ファイルパス更新
  public static void ConvertLanguageFilePath(ref string path)
  {
    if (null == path) return;

    string pathLang;
    ConvertLanguageFilePath(path, out pathLang);
    path = pathLang;
  }

  //! @brief 【移植関数】言語別読み込み（言語不足に対処付き）
  public static bool LoadFile2_Lang(string fname, ref FileBytePtr data)
  {
    int n;
    return LoadFile2_Lang(fname, ref data, out n);
  }
  public static bool LoadFile2_Lang(string fname, ref FileBytePtr data, out int n)
  {
    // Loads the file for the current language. On failure, codes above LANG_USA retry with the
    // LANG_USA path, while codes at or below it fail without a retry.
    eDQ_LANG_CODE lang_code = GetLanguageCode();
    string pathLang = fname;
    ConvertLanguageFilePath(ref pathLang, lang_code);

    bool retval = file.LoadFile2(pathLang, ref data, out n);

    // 現在の言語コードのデータが見つからない場合は、英語（デフォ）のデータ取得を試みる。
    if( !retval )
    {
      Debug.LogWarning("言語ファイルのロード失敗：" + pathLang + "(" + data.filepath + ")");
      if ((int)lang_code > (int)eDQ_LANG_CODE.LANG_USA)
      {
        pathLang = fname;
        ConvertLanguageFilePath(ref pathLang, eDQ_LANG_CODE.LANG_USA);
        retval = file.LoadFile2(pathLang, ref data, out n);
        Debug.LogWarning("言語ファイルのロード失敗=>代えファイルのロードを試行：" + pathLang);
      }
    }
    // pathLang names the file that actually loaded, which may be the LANG_USA fallback.
    if (retval)
    {
      file.LoadLogOut("LoadFile2_Lang", null, pathLang);
    }
    return retval;
  }

  //! @brief 【移植関数】言語別BG読み込み（言語不足に対処付き）
  public static bool LoadFileBG_Lang(string fn, FileBytePtr address, out int n)
  {
    eDQ_LANG_CODE lang_code = GetLanguageCode();
    string pathLang = fn;
    ConvertLanguageFilePath(ref pathLang, lang_code);

    // Uses the same fallback as LoadFile2_Lang, but through the background loader and without
    // warnings.
    bool retval = file.LoadFileBG(pathLang, ref address, out n);

    // 現在の言語コードのデータが見つからない場合は、英語（デフォ）のデータ取得を試みる。
    if (false == retval && (int)lang_code > (int)eDQ_LANG_CODE.LANG_USA)
    {
      pathLang = fn;
      ConvertLanguageFilePath(ref pathLang, eDQ_LANG_CODE.LANG_USA);
      retval = file.LoadFileBG(pathLang, ref address, out n);
    }
    if (retval)
    {
      file.LoadLogOut("LoadFileBG_Lang", null, pathLang);
    }
    return retval;
  }

  //! @brief 【移植関数】言語別読み込み（言語不足に対処付き）
  public static BG_READ_INFO GetReadBGFile_Lang(string fname)
  {
    string pathLang;
    // Unlike the loaders above, this has no fallback to LANG_USA.
    ConvertLanguageFilePath(fname, out pathLang);

    return file.GetReadBGFile(pathLang);
  }

  //--------------------------------------------------
  //	@言語別パックファイルから読み込み
  //--------------------------------------------------
  public static BytePtr GetPackFile_Lang(FileBytePtr pack_file, string fname, out int size)
  {
    string pathLang = fname;
    ConvertLanguageFilePath(ref pathLang);

    // This has no fallback either; the path inside the pack always uses the current language.
    return (BytePtr)file.GetPackFile(pack_file, pathLang, out size);
  }

  // @.[行をタブで区切る]
  //対象のデータから1行をタブで区切って取得し、次の行の開始位置を返します。
  private static int GetLineTab(out string[] line, string str, int txt, int end_data)
  {
    int ret;
    int delimLen;
    // Delimiters are tried in this order, and only a strictly earlier match replaces the current
    // one, so at "\r\n" the two-character delimiter wins over "\r".
    string[] delim = {
      "\r\n",
      "\r",
      "\n",
      };
    int[] nan = new int[delim.Length];
    line = null;

    // 文頭チェック
    if (null == str)
    {
      // Invalid input returns txt unchanged and leaves line null.
      return txt;
    }
    if (1 > str.Length)
    {
      return txt;
    }

    // 文末チェック
    if (end_data < txt)
    {
      return txt;
    }
    if (str.Length < end_data)
    {
      return txt;
    }

    // 不正値チェック
    if ((txt < 0) || (end_data < 0))
    {
      return txt;
    }

    ret = end_data;
    delimLen = 0;

    // For example, "a\tb\r\nc" from 0 to 6 finds "\r\n" at 3, so line is {"a", "b"} and 5, the
    // start of "c", is returned. A last line without a delimiter ends at end_data and returns
    // end_data.
    for (int i = 0; i < nan.Length; i++)
    {
      nan[i] = str.IndexOf(delim[i], txt, end_data - txt);
      if ((0 <= nan[i]) && (nan[i] < ret))
      {
        ret = nan[i];
        delimLen = delim[i].Length;
      }
    }
    line = str.Substring(txt, ret - txt).Split('\t');

    return ret + delimLen;
  }
  //---------------------------------------------------------------------------

  /* 文字が母音リストに含まれるかどうか */
  public static bool IsVowel(char c)
  {
    // Compares c with the first character of each entry.
    foreach (string vowel in WordPhoneme._korea_vowel)
    {
      if (vowel.ToCharArray()[0] == c)
      {
        return true;
      }
    }
    return false;
  }
  public static bool IsVowelIn(char c)
  {
    // Also accepts the first characters of the entries in _korea_vowel_exception8.
    if (IsVowel(c))
    {
      return true;
    }
    foreach (string vowel in WordPhoneme._korea_vowel_exception8)
    {
      if (vowel.ToCharArray()[0] == c)
      {
        return true;
      }
    }
    return false;
  }

  public static bool IsVowelId(char c)
  {
    foreach (string vowel in WordPhoneme._korea_vowel_monster_identifier)
    {
      if (vowel.ToCharArray()[0] == c)
      {
        return true;
      }
    }
    return false;
  }

  public static string GetPermissionLanguageCode()
  {
    // Codes not listed keep "ENG", and LANG_ITA and LANG_SPN also map to "ENG".
    string retCode = "ENG";
    switch(GetLanguageCode()){
    case eDQ_LANG_CODE.LANG_START:
    case eDQ_LANG_CODE.LANG_NIPPON:
      retCode = "JPN";
      break;
    case eDQ_LANG_CODE.LANG_USA:
    case eDQ_LANG_CODE.LANG_ITA:
    case eDQ_LANG_CODE.LANG_SPN:
      retCode = "ENG";
      break;
    case eDQ_LANG_CODE.LANG_FRA:
      retCode = "FRA";
      break;
    case eDQ_LANG_CODE.LANG_KAN:
      retCode = "KAN";
      break;
    case eDQ_LANG_CODE.LANG_HAN:
      retCode = "HAN";
      break;
    case eDQ_LANG_CODE.LANG_KOR:
      retCode = "KOR";
      break;
    }
    return retCode;
  }

  // 単語ハッシュのノード
  private class WORD_HASH
  {
    /// <summary>
    /// Chain node for one hash bucket; next is null at the tail.
    /// </summary>
    public WORD_INFO pWord;
    public WORD_HASH next;
  }

  // unsafe の際、手配した配列の直中にあるインデックスを引く場合に使用
  // 最初から唯一の配列に一意のインデックスが記録される使い方では必要がないことに注意。
  public class PTR<T>
  {
    /// <summary>
    /// pos is an offset into data. Copies made through Set(PTR) or the operators share the same
    /// array but keep their own pos, and the indexer adds pos to every index.
    /// </summary>
    private T[] data;
    private int pos;

    public PTR()
    {
      this.data = null;
      this.pos = 0;
    }

    public PTR(T val)
    {
      Set(val);
    }
    public PTR(T[] val)
    {
      Set(val);
    }
    public PTR(PTR<T> val)
    {
      Set(val);
    }

    public void Set(T val)
    {
      this.data = new T[] { val };
      this.pos = 0;
    }

    public void Set(T[] val)
    {
      this.data = val;
      this.pos = 0;
    }

    public void Set(PTR<T> val)
    {
      this.data = val.data;
      this.pos = val.pos;
    }

    public PTR<T> ByVal(PTR<T> ptr)
    {
      return new PTR<T>(ptr);
    }

    public int Length
    {
      // Counts the elements from pos to the end of the array.
      get { return data.Length - pos; }
    }

    public T this[int idx]
    {
      get { return data[pos + idx]; }
      set { data[pos + idx] = value; }
    }

    /// <summary>
    /// Each operator returns a new PTR over the same array, so ++ moves only the variable it is
    /// applied to, and other copies keep their position.
    /// </summary>
    public static PTR<T> operator ++(PTR<T> ptr)
    {
      PTR<T> result = new PTR<T>(ptr);
      result.pos++;
      return result;
    }

    public static PTR<T> operator --(PTR<T> ptr)
    {
      PTR<T> result = new PTR<T>(ptr);
      result.pos--;
      return result;
    }

    public static PTR<T> operator +(PTR<T> ptr, int addVal)
    {
      PTR<T> result = new PTR<T>(ptr);
      result.pos += addVal;
      return result;
    }

    public static PTR<T> operator -(PTR<T> ptr, int subVal)
    {
      PTR<T> result = new PTR<T>(ptr);
      result.pos -= subVal;
      return result;
    }
  }
}
