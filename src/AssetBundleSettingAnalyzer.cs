/*
 * Decides whether a packed asset in the chara, effect, event or item folder has a companion
 * settings file, then loads those settings files in the background. LoadAsync appends the settings
 * extension to the path, skips paths already in the list, and keeps only loads that started
 * successfully. Update polls the list, and once no entry is still loading it releases every
 * entry's delete lock and empties the list.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class AssetBundleSettingAnalyzer
{
    // 設定ファイル拡張子
    private const string SETTING_FILE_EXT       = ".setting";
    private const string ALLSETTING_TEXT        = "AllSettings.txt";

    // 全リソースオブジェクトリスト
    private List<AssetBundleAnalysisObject> mObjectList = new List<AssetBundleAnalysisObject>();

    // コンストラクタ
    public AssetBundleSettingAnalyzer()
    {
    }

    // 定期処理
    public void Update()
    {
        // 消去処理
        if (!IsLoadBusy())
        {
            // This runs only when no entry is busy, so the whole list is emptied in one pass
            // rather than entry by entry.
            mObjectList.RemoveAll(ObjectListDeleter);
        }
    }

    // リストに存在するかをチェックする
    private bool IsExistInSetList(string fullpath)
    {
        foreach (AssetBundleAnalysisObject data in mObjectList)
        {
            // Paths compared here already carry the settings extension, matching what LoadAsync
            // stores.
            if(data.IsSamePath(fullpath))
            {
                return true;
            }
        }
        return false;
    }

    // ベースディレクトリから、対象のベースパスまでの相対ディレクトリ名を取得する
    // ただし、1ディレクトリ名のみ
    // (Servers/BinaryData/chara/1234.cab => chara)を取得したい
    // ex.) 'chara'
    public static string GetRelativeBaseDirName(string fullpath)
    {
        // ベースのパス形式
        string[] pathArray = fullpath.Split(PathManager.GetRelativePathSeparator(), StringSplitOptions.RemoveEmptyEntries);
        // Fewer than two pieces returns null, which IsCorrectPackData then rejects through its
        // default case.
        if (pathArray != null && pathArray.Length >= 2)
        {
            string[] splitArray = pathArray[1].Split(new char[] { '/' });
            if (splitArray != null && splitArray.Length >= 1)
            {
                return splitArray[0];
            }
        }
        return null;
    }

    // 設定ファイルを読み込むべきパック形式データかどうかをチェックする
    private static bool IsCorrectPackData(string fullpath)
    {
        // ディレクトリのチェック
        // (BinaryData直下のchara、effect、event、itemのみのフォルダになる)
        {
            string dir = GetRelativeBaseDirName(fullpath);

            // A null directory name matches no case and falls through to default, so the path is
            // rejected.
            switch (dir)
            {
                case "chara":
                case "effect":
                case "event":
                case "item":
                    break;
                default:
                    // 以外
                    return false;
            }
        }

        // 拡張子チェック
        // (chr、pac、pak)
        {
            string ext = Path.GetExtension(fullpath);
            // The comparison is case-sensitive, so for example ".PAK" is rejected.
            switch (ext)
            {
                case ".chr":
                case ".pac":
                case ".pak":
                    break;
                default:
                    // 以外
                    return false;
            }
        }
        return true;
    }

    // 読み込むべきデータかどうかの判定
    public static bool IsExistSettingFile(string fullpath)
    {
        // パックデータでないと、設定ファイルを作らないため
        if (!IsCorrectPackData(fullpath))
        {
            return false;
        }

        // 設定ファイルを開く
        string settingFile = fullpath + SETTING_FILE_EXT;
        // For example, chara/1234.pac is checked as chara/1234.pac.setting.
        bool exist = PathManager.IsExist(settingFile);

        return exist;
    }

    // =============================================
    // AssetBundleSettingインターフェース
    // =============================================

    public void Dispose()
    {
        mObjectList.Clear();
        mObjectList.TrimExcess();
    }

    // 読み込み
    public bool LoadAsync(string fullpath, bool preload)
    {
        // 中に入っているファイルの確認(設定ファイル)
        fullpath = fullpath + SETTING_FILE_EXT;

        // 同じファイルがすでにあるかチェック
        if (IsExistInSetList(fullpath))
        {
            // A duplicate request counts as success, so the same file is never loaded twice.
            return true;
        }

        // 新しいファイルを追加する
        AssetBundleAnalysisObject newObject = new AssetBundleAnalysisObject(fullpath);

        ///////////////////////////////////////////
        // 本読み込み処理
        ///////////////////////////////////////////
        bool ret = newObject.LoadAsync(preload);
        // A failed start is not added to the list, so a later call with the same path tries again.
        if (ret)
        {
            mObjectList.Add(newObject);
            return true;
        }
        else
        {
            return false;
        }
    }

    // 読み込み中
    public bool IsLoadBusy()
    {
        foreach (AssetBundleAnalysisObject data in mObjectList)
        {
            if (data.IsLoadBusy())
            {
                return true;
            }
        }

        return false;
    }

    // その他処理
    public static bool ObjectListDeleter(AssetBundleAnalysisObject obj)
    {
        // 消えてよいか
        if (!obj.IsLoadBusy())
        {
            // 消えてよいよ
            obj.ReleaseDeleteLock();
            // The delete lock is released before RemoveAll drops the entry.
            return true;
        }

        return false;
    }
}
