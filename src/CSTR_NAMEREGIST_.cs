/*
 * Keeps a name being typed on an input screen, one character at a time, and writes the result into
 * save data. AddStr, DeleteStr and ChangeTypeStr each change the last character of the main
 * buffer, an optional katakana buffer and three lists that hold one button index and two character
 * types per position. When input is done, DeciedeName copies the buffer into the player name or a
 * monster team name. Clear empties every buffer and list so the object can be reused.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class CSTR_NAMEREGIST_
{
    public enum eCharaType
    {
        NONE = 0,
        DEFAULT_HIRA,	//ひらがな
        DEFAULT_KATA,	//カタカナ
        SMALL,	//小文字
        DAKU,	//濁音
        HANDAKU,	//半濁音
    }

    /// <summary>
    /// With the default of 0, IsInputMax is true even when nothing is typed, so each AddStr first
    /// calls DeleteStr (which does nothing when empty) and GetStrAndAsterisk pads nothing.
    /// </summary>
    public int mnMaxLength = 0; //入力可能文字数

    private StringBuilder mStrBuff = new StringBuilder();          //入力受け付けた文字のバッファ
    private StringBuilder mStrKataBuff = new StringBuilder();      //カタカナ名のバッファ
    /// <summary>
    /// This list and both type lists are read and removed at mStrBuff.Length - 1, so they stay
    /// aligned with mStrBuff only while each appended str is one char.
    /// </summary>
    private List<int> mBtnIndexList = new List<int>();  //渡された文字列に対応したボタン番号のリストのリスト
    private List<eCharaType> mCTypeListBase = new List<eCharaType>();  //デフォの文字種別のリスト
    /// <summary>
    /// Holds the type currently shown for each position, which ChangeTypeStr switches, while
    /// mCTypeListBase keeps the type first given to AddStr so ChangeTypeStr can switch back.
    /// </summary>
    private List<eCharaType> mCTypeList = new List<eCharaType>();  //今の文字種別のリスト

    #region public

    /// <summary>
    /// 物初期化
    /// </summary>
    public void InitInName()
    {
    }

    /// <summary>
    /// 入力した名前を構造体にコピー
    /// </summary>
    public void DeciedeName(iNameInputWindow.eMode eMode)
    {
        // Any mode other than Player or MonsterTeam writes nothing.
        switch (eMode)
        {
            //プレイヤー名
            case iNameInputWindow.eMode.Player:
                dq_main.SaveData.UserData.PlayerName = mStrBuff.ToString();
                break;

            //モンスターチーム
            case iNameInputWindow.eMode.MonsterTeam:
                // The team is chosen by the second element of dq_menu.DQCmdArg.initvol.
                dq_main.SaveData.MonsterTeam.SetTeamName(dq_menu.DQCmdArg.initvol[1], mStrBuff.ToString());
                break;
        }//switch	
    }//DeciedeName().

    /// <summary>
    /// クリア
    /// </summary>
    public void Clear()
    {
        mStrBuff.Remove(0, mStrBuff.Length);
        mStrKataBuff.Remove(0, mStrKataBuff.Length);
        mBtnIndexList.Clear();
        mCTypeListBase.Clear();
        mCTypeList.Clear();

        // Also releases the lists' spare capacity, not just their contents.
        mBtnIndexList.TrimExcess();
        mCTypeListBase.TrimExcess();
        mCTypeList.TrimExcess();
    }//Clear().

    /// <summary>
    /// 文字が入力されてないか
    /// </summary>
    public bool IsInputNone()
    {
        if (mStrBuff.Length == 0)
        {
            return true;
        }

        return false;
    }//IsInputNone().

    /// <summary>
    /// 入力文字数が最大値に達してたか
    /// </summary>
    public bool IsInputMax()
    {
        if (mStrBuff.Length >= mnMaxLength)
        {
            return true;
        }

        return false;
    }//IsInputMax().


    /// <summary>
    /// 文字追加
    /// </summary>
    public void AddStr(string str, int btn_index, eCharaType type, string katakana_str = null)
    {
        //入力文字数が最大値に達していたら、一文字消去
        if (IsInputMax())
        {
            // At the limit the new character replaces the last one instead of being refused: with
            // mnMaxLength 4 and "abcd", adding "e" gives "abce".
            DeleteStr();
        }

        mStrBuff.Append(str);

        // With no katakana string the katakana buffer stays as it is and can end up shorter than
        // mStrBuff.
        if (katakana_str != null)
        {
            mStrKataBuff.Append(katakana_str);
        }

        mBtnIndexList.Add(btn_index);

        //文字入力種別
        mCTypeListBase.Add(type);
        mCTypeList.Add(type);
    }//AddStr().

    /// <summary>
    /// 文字消去
    /// </summary>
    public void DeleteStr()
    {
        //一文字以上入力してあったら
        int n_strlen = mStrBuff.Length;
        if (n_strlen > 0)
        {
            int n_index = n_strlen - 1;
            char[] buf = new char[2];

            mStrBuff.CopyTo(n_index, buf, 0, 1);
            mStrBuff.Remove(n_index, 1);

            //mStrKataBuff.Length - 1 と n_index に1差があるのは 文字列（のchar配列）は一文字(char＝全角、2byte)に対し、
            //カタカナ文字列では 一文字＝文字として考えているから。
            if (mStrKataBuff.Length - 1 == n_index)
            {
                mStrKataBuff.Remove(n_index, 1);
            }

            // Drops the entries at the same position so the lists keep matching mStrBuff.
            mBtnIndexList.RemoveAt(n_index);
            mCTypeListBase.RemoveAt(n_index);
            mCTypeList.RemoveAt(n_index);
        }//if(n_strlen > 0).
    }//DeleteStr().
    #endregion//public

    #region getter&setter

    /// <summary>
    /// 最後に入力してある文字のボタン番号
    /// </summary>
    public int GetLastStrBtnIndex()
    {
        // -1 is returned when nothing is typed.
        int nBtnIndex = -1;

        //一文字以上入力してあったら
        int n_strlen = mStrBuff.Length;
        if (n_strlen > 0)
        {
            int n_index = n_strlen - 1;
            nBtnIndex = mBtnIndexList[n_index];
        }//if(n_strlen > 0).

        return nBtnIndex;
    }//GetLastStrBtnIndex().

    /// <summary>
    /// 最後に入力してある文字の種別（オリジナルの）
    /// </summary>
    public eCharaType GetLastStrCharaTypeBase()
    {
        // DEFAULT_HIRA is returned when nothing is typed.
        eCharaType e_type = eCharaType.DEFAULT_HIRA;

        //一文字以上入力してあったら
        int n_strlen = mStrBuff.Length;
        if (n_strlen > 0)
        {
            int n_index = n_strlen - 1;
            e_type = mCTypeListBase[n_index];
        }//if(n_strlen > 0).

        return e_type;
    }//GetLastStrCharaTypeBase().

    /// <summary>
    /// 文字を種別変更
    /// </summary>
    public void ChangeTypeStr(string default_str, string change_str, eCharaType change_type, string default_kata_str = null, string katakana_str = null)
    {
        //変換文字がnullだったら処理せず返す
        if (change_str == null)
        {
            return;
        }

        //一文字以上入力してあったら
        int n_strlen = mStrBuff.Length;
        if (n_strlen > 0)
        {
            int n_index = n_strlen - 1;

            //一つ前の文字種と今回変更する種別が違ったら
            if (mCTypeList[n_index] != change_type)
            {
                mStrBuff.Remove(n_index, 1);
                // The katakana char is swapped only if the buffers are the same length and a
                // katakana replacement is given.
                if (mStrKataBuff.Length - 1 == n_index && katakana_str != null)
                {
                    mStrKataBuff.Remove(n_index, 1);
                }

                mCTypeList.RemoveAt(n_index);

                mStrBuff.Append(change_str);

                if (katakana_str != null)
                {
                    mStrKataBuff.Append(katakana_str);
                }

                //文字入力種別
                mCTypeList.Add(change_type);
            }//if(CTypeList[n_index] != change_type).
            else//デフォの種別に戻す
            {
                mStrBuff.Remove(n_index, 1);
                if (mStrKataBuff.Length - 1 == n_index && default_kata_str != null)
                {
                    mStrKataBuff.Remove(n_index, 1);
                }

                mCTypeList.RemoveAt(n_index);

                mStrBuff.Append(default_str);
                if (default_kata_str != null)
                {
                    mStrKataBuff.Append(default_kata_str);
                }

                //文字入力種別
                mCTypeList.Add(mCTypeListBase[n_index]);
            }//else.

        }//if(n_strlen > 0).
    }//ChangeTypeStr().

    /// <summary>
    /// 入力された文字列を取得
    /// </summary>
    public void GetStr(ref string str)
    {
        str = mStrBuff.ToString();
    }//GetStr().

    /// <summary>
    /// 入力された文字列(カタカナ名)を取得
    /// </summary>
    public void GetKatakanaStr(ref string str)
    {
        str = mStrKataBuff.ToString();
    }//GetKatakanaStr()..

    /// <summary>
    /// 入力された文字列と、入力可能な残りの入力文字を引いたぶん＊で補った文字列を取得
    /// </summary>
    public void GetStrAndAsterisk(ref string str, int byte_num)
    {
        string ast = null;                    //日本語は全角
        // Any byte_num other than 1 or 2 leaves ast null, and appending a null string adds
        // nothing, so the result is only the typed text.
        switch (byte_num)
        {
            case 1:
                ast = "*";
                break;

            case 2:
                ast = "＊";
                break;

            default:
                break;
        }

        StringBuilder sb_buf = new StringBuilder();
        string str_tmp;

        //入力された文字
        str_tmp = mStrBuff.ToString();
        sb_buf.Append(str_tmp);

        //残りの入力可能残り文字を引いた数だけアスタリスクで補う
        int i_ast;
        int i_start = mStrBuff.Length;
        // One mark is added per free slot: with mnMaxLength 6, 2 chars typed and byte_num 2, four
        // full-width asterisks follow the text.
        for (i_ast = i_start ; i_ast < mnMaxLength ; ++i_ast)
        {
            sb_buf.Append(ast);
        }

        //名前文字列変数に格納
        str = sb_buf.ToString();
    }//GetStrAndAsterisk().

    /// <summary>
    /// 言語(モード)によって、受け取る文字入力の単位が違うのでそれを返す
    /// </summary>
    public int GetInputNum(iNameInputWindow.eInputLangMode lang_mode)
    {
        int num = 0;
        // Both listed modes return mStrBuff.Length, and any other mode returns 0.
        switch (lang_mode)
        {
            //日本語入力
            case iNameInputWindow.eInputLangMode.JAPANESE:
            //アルファベット入力（文字数＝バイト数）
            case iNameInputWindow.eInputLangMode.ALPHABET:
                num = mStrBuff.Length;
                break;
        }

        return num;
    }

    #endregion//getter&setter
}//CSTR_NAMEREGIST.
