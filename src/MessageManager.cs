/*
 * Parses packed message tables into CMsgString arrays and keeps one shared common table and one
 * action description source in static fields. SetCommonMsgBuff fills the common table once,
 * GetCommonMsgBody scans it by num, and LoadActionDescMsg must run before GetActionDescMsg can
 * return anything.
 */
using System.Text;
using UnityEngine;
using TouchUI;

public static class MessageManager
{
  private static CMsgString[] commonMsgTable;
  private static ActionDescMsg actionDescMsg;

  // メッセージリスト作成
  public static CMsgString[] SetBuff(byte[] data)
  {
    CMsgString[] a_msglist = null;

    if (data != null)
    {
      int size = 0, txtpos = 0;
      ByteScriptStream sc_stream = new ByteScriptStream(data);

      int sc_pop_out_0 = sc_stream.ReadUShort();
      // The header holds the entry count and then the byte position where string data begins. Each
      // entry holds its num and the byte length of its string. For 2 entries, strings starting at
      // 12 and sizes 5 and 7, the strings are read at 12 and 17.
      int offset = sc_stream.ReadUShort();

      a_msglist = new CMsgString[sc_pop_out_0];
      for (int i = 0; i < sc_pop_out_0; i++)
      {
        a_msglist[i] = new CMsgString();

        a_msglist[i].num = sc_stream.ReadUShort();

        size = sc_stream.ReadUShort();

        // The position of the next entry is saved here so the jump to the string data can be
        // undone at the end of each iteration.
        txtpos = sc_stream.GetPos();
        // 文字列の位置へ移動
        sc_stream.SetPos(offset);

        a_msglist[i].str = message.TagUnification(sc_stream.ReadStringUTF8());
        // 文字列制御文字変更「&#12」などのエスケープシーケンス文字列を変更
        a_msglist[i].str = message.ReplaceSimpleTag(a_msglist[i].str);

        offset += size;
        sc_stream.SetPos(txtpos);
      }
    }
    return a_msglist;
  }

  public static void SetCommonMsgBuff(byte[] data)
  {
    // Only the first call loads; later calls keep the existing table, even when given different
    // data.
    if (commonMsgTable != null) return;

    commonMsgTable = SetBuff(data);
  }

  public static CMsgString[] GetCommonMsg()
  {
    return commonMsgTable;
  }

  /// <summary>
  /// 文言1つ分のテキストを取得する。
  /// </summary>
  /// <param name="msgNo">文言テーブルのnumの値</param>
  /// <param name="cutLastCrLf">末尾の改行を切り落とすかどうか</param>
  /// <returns>パースした文字列</returns>
  public static string GetCommonMsgBody(int msgNo, bool cutLastCrLf = true)
  {
    CMsgString[] msgs = GetCommonMsg();

    // Scans linearly and returns the first entry whose num matches, or null when none does.
    foreach (var s in msgs)
    {
      // Only one trailing '\n' is removed, so "Hi\n" becomes "Hi" and "Hi\n\n" becomes "Hi\n".
      if (s.num == msgNo)
      {
        // 最後に改行だったら切り落とす
        if (cutLastCrLf && s.str.Length >= 1 && s.str[s.str.Length - 1] == '\n')
        {
          return s.str.Substring(0, s.str.Length - 1);
        }
        return s.str;
      }
    }

    return null;
  }

  public static void LoadActionDescMsg()
  {
    actionDescMsg = new ActionDescMsg();
    actionDescMsg.Load();
  }

  public static string GetActionDescMsg(ACTION_LIST_E actionId)
  {
    return actionDescMsg.GetString(actionId);
  }
}
