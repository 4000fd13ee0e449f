/// <summary>
/// Holds the localized text for a data download screen as six parallel string arrays, one per
/// language, that share a single index layout. Every array has fourteen entries: 0 checking data, 1
/// download confirmation prompt, 2 download in progress, 3 success, 4 failure with retry, 5 network
/// error with retry, 6 insufficient space, 7 storage not detected, 8 SD card write failure before
/// exit, 9 insufficient space again, 10 yes, 11 no, 12 OK, 13 loading label.
/// </summary>
public static class DownloadUIData
{
    public static readonly string[] msgJapanese = new string[]
    {
        "データを\u3000チェックしています。\n\nしばらくお待ちください。",
        "アプリの起動に\u3000必要なデータを\nダウンロードします。\n\nデータのダウンロードには\n約1.7GB以上の\u3000空き容量が必要です。\n\nまた\u3000ダウンロードする際は\nWi-Fi回線のご利用を\u3000強くお勧めします。\n\nダウンロードを\u3000開始しますか？",
        "データを\nダウンロードしています。\nしばらく\u3000お待ちください。",
        "データのダウンロードが\n正常に\u3000完了しました。",
        "データを\u3000正常に\nダウンロードできませんでした。\n\nリトライしますか？",
        "ネットワークに接続できません。\n電波状況や制限設定を確認の上\n時間を置いて再度お試しください。\n\nリトライしますか？",
        "ダウンロードに\u3000必要な容量が\n不足しています。\n\n約1.7GB以上の\n空き容量を\u3000確保してください。",
        "内部ストレージ\u3000もしくは\nSDカードを\u3000認識できません。\n\n設定を確認の上\u3000再度お試しください。",
        "SDカードに\u3000データを書き込めません。\nSDカードの設定を\u3000ご確認ください。\n\nアプリを終了します。",
        "ダウンロードに\u3000必要な容量が\n不足しています。\n\n約1.7GB以上の\n空き容量を\u3000確保してください。",
        "はい",
        "いいえ",
        "OK",
        "Now Loading…"
    };

    /// <summary>
    /// English text. readonly fixes only the array reference, so elements can still be reassigned
    /// at runtime. A new message has to be added at the same index in all six arrays.
    /// </summary>
    public static readonly string[] msgEnglish = new string[]
    {
        "Checking data...\n\nPlease wait.",
        "Data necessary to run the application\nwill be downloaded.\n\nAround 1.7 GB of free space is required.\n\nA Wi-Fi connection is strongly recommended\nfor this download.\n\nBegin download?",
        "Downloading data...\n\nPlease wait.",
        "Data downloaded successfully.",
        "Download failed.\n\nRetry?",
        "Unable to connect to the\nnetwork. Please check your\nsignal and try again.\n\nRetry?",
        "Insufficient free space.\n\n\nAround 1.7 GB of space\nis required.",
        "No internal storage or\nSD card detected.\n\nPlease check your settings\nand try again.",
        "Unable to write data to SD card.\nPlease check your SD card settings.\n\nClosing application...",
        "Insufficient free space.\n\n\nAround 1.7 GB of space\nis required.",
        "Yes",
        "No",
        "OK",
        "Now Loading…"
    };

    /// <summary>
    /// French text. Entry 9 repeats entry 6 with a different line break, and entry 13 is translated
    /// while several other languages keep an English loading label.
    /// </summary>
    public static readonly string[] msgFrench = new string[]
    {
        "Vérification des données en cours...\n\nVeuillez patienter.",
        "Les données nécessaires pour démarrer\nl'application vont être téléchargées.\n\nEnviron 1,7 Go d’espace libre est nécessaire.\n\nUne connexion Wi-Fi est vivement recommandée\npour ce téléchargement.\n\nCommencer le téléchargement?",
        "Téléchargement des données en cours...\n\nVeuillez patienter.",
        "Téléchargement des données réussi.",
        "Le téléchargement a échoué.\n\nRéessayer?",
        "Connexion au réseau impossible\nVeuillez vérifier votre signal et réessayer\n\nRéessayer?",
        "Espace libre insuffisant.\n\n\nEnviron 1,7 Go d’espace libre\nest nécessaire.",
        "Aucun support de stockage ou\ncarte SD détecté.\n\nVeuillez vérifier vos paramètres\net réessayer.",
        "Impossible d’écrire des données sur la carte SD.\nVeuillez vérifier vos paramètres de carte SD.\n\nFermeture de l’application en cours…",
        "Espace libre insuffisant.\n\n\nEnviron 1,7 Go d’espace\nlibre est nécessaire.",
        "Oui",
        "Non",
        "OK",
        "Chargement en cours..."
    };

    /// <summary>
    /// Simplified Chinese text. It uses full-width letters for SD and keeps the English OK and
    /// loading label at indices 12 and 13.
    /// </summary>
    public static readonly string[] msgSimplifiedChinese = new string[]
    {
        "正在检查数据。\n\n请稍候。",
        "下载启动应用\n所需的数据。\n\n下载数据需要\n1.7GB以上的可用空间。\n\n在下载时\n建议使用Wi-Fi网络。\n\n请问是否要开始下载？",
        "正在\n下载数据。\n请稍候。",
        "已顺利完成\n数据下载。",
        "未能顺利完成\n数据下载。\n\n要重试吗？",
        "无法连接到网络。\n请确认信号与设定情况后，\n稍后再次尝试。\n\n要重试吗？",
        "容量不足\n无法下载。\n\n请保留\n1.7GB以上的可用空间。",
        "无法识别\n内存或ＳＤ卡。\n\n请确认设定情况后，再次尝试。",
        "无法将数据写入ＳＤ卡。\n请确认ＳＤ卡的设定情况。\n\n应用结束。",
        "容量不足\n无法下载。\n\n请保留\n1.7GB以上的可用空间。",
        "是",
        "否",
        "OK",
        "Now Loading…"
    };

    /// <summary>
    /// Traditional Chinese text. It matches the simplified array line for line apart from character
    /// forms and a few word choices.
    /// </summary>
    public static readonly string[] msgTraditionalChinese = new string[]
    {
        "正在檢查數據。\n\n請稍候。",
        "下載啟動應用\n所需的數據。\n\n下載數據需要\n1.7GB以上的可用空間。\n\n在下載時\n建議使用Wi-Fi網路。\n\n請問是否要開始下載？",
        "正在\n下載數據。\n請稍候。",
        "已順利完成\n數據下載。",
        "未能順利完成\n數據下載。\n\n要重試嗎？",
        "無法連接到網路。\n請確認信號與設定情況後，\n稍後再次嘗試。\n\n要重試嗎？",
        "容量不足\n無法下載。\n\n請保留\n1.7GB以上的可用空間。",
        "無法識別\n記憶體或ＳＤ卡。\n\n請確認設定情況後，再次嘗試。",
        "無法將數據寫入ＳＤ卡。\n請確認ＳＤ卡的設定情況。\n\n應用結束。",
        "容量不足\n無法下載。\n\n請保留\n1.7GB以上的可用空間。",
        "是",
        "否",
        "OK",
        "Now Loading…"
    };

    /// <summary>
    /// Korean text. Entries 6 and 9 differ only in the spacing around GB, so a lookup by either
    /// index shows the same message.
    /// </summary>
    public static readonly string[] msgKorean = new string[]
    {
        "데이터를 확인하고 있습니다.\n\n잠시만 기다려 주십시오.",
        "앱을 기동하는데 필요한 데이터를\n다운로드합니다.\n\n데이터를 다운로드하려면\n약 1.7 GB 이상의 빈 공간이 필요합니다.\n\n다운로드를 하시려면\nWi-Fi 회선을 사용하시기를 권장합니다.\n\n다운로드를 시작하시겠습니까?",
        "데이터를\n다운로드하고 있습니다.\n잠시만 기다려 주십시오.",
        "데이터 다운로드가\n정상적으로 완료되었습니다.",
        "데이터가 정상적으로\n다운로드 되지 않았습니다.\n\n다시 시도하시겠습니까?",
        "네트워크에 접속할 수 없습니다.\n전파 상태나 제한 설정을 확인하신 후\n잠시 후에 다시 시도해 주십시오.\n\n다시 시도하시겠습니까?",
        "다운로드에 필요한 용량이\n부족합니다.\n\n약 1.7 GB 이상의\n빈 공간을 확보하십시오.",
        "내부 저장 장치 또는\nSD카드를 인식할 수 없습니다.\n\n설정을 확인하시고 다시 시도해 주십시오.",
        "SD카드에 데이터를 저장할 수 없습니다.\nSD카드의 설정을 확인하십시오.\n\n앱을 종료합니다.",
        "다운로드에 필요한 용량이\n부족합니다.\n\n약 1.7GB 이상의\n빈 공간을 확보하십시오.",
        "예",
        "아니요",
        "OK",
        "Now Loading…"
    };
}
