using System.Reflection;
using UnityEngine;

[ExecuteInEditMode]
public class iDownloadUI : StateFlowBaseTemplate<iDownloadUI, eDownloadUIStatus>
{

	private void Awake()
	{
		mPermissionCheckStep = ePermissionCheckStep.None;

		// ユーザーデータ領域アクセスの権限チェック.
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		if ( cls_UnityPlayer != null ) {
			AndroidJavaObject objActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			if ( objActivity != null ) {
				AndroidJavaClass pluginClass = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.DQ8RuntimePermission");
				pluginClass.CallStatic("Init", objActivity);
				pluginClass.CallStatic("CheckPermissionWriteExternalStorage");
		
				mPermissionCheckStep = ePermissionCheckStep.Check;
			}
		}
		
		//common
		InitInstance(this);
		
		#if UNITY_ANDROID && !UNITY_EDITOR
		UIDebug.Log( "@@@ iDownloadUI Awake() UNITY_ANDROID && !UNITY_EDITOR" );
		#endif
		
		mgfs.InitFileSystem();
		
		lang_func.SetLanguageCode( lang_func.GetPS2SettingLanguage(), false );
		SetLocalizeFont();
		
		DebugDefs.Initialize();
	}
	
	private void Start()
	{
		updateStatus = true;

		#if UNITY_ANDROID && !UNITY_EDITOR
		UIDebug.Log( "@@@ iDownloadUI Start() UNITY_ANDROID && !UNITY_EDITOR" );
		#endif

		currentStatus = eDownloadUIStatus.Init;
		
		mIsSuccess = false;
		mSuccessCheckLVL = false;
		mUseObb = GooglePlayDownloader.IsUseObb();

		if( !mUseObb ) {
			mLoading = true;
			mSuccessCheckLVL = true;
		}

		meStep = eStep.Init;
	}
	
	[ObfuscationAttribute(Exclude = true)]
	protected override void UpdateStatus()
	{
		switch (mPermissionCheckStep) {
		case ePermissionCheckStep.Check:
			AndroidJavaClass pluginClass = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.DQ8RuntimePermission");
			bool	 bPermit = pluginClass.CallStatic<bool>("IsPermissionGrantedWriteExternalStorage");
			
			if ( bPermit == false ) {
				if(pluginClass.CallStatic<bool>("IsCannotRequestPermissionWriteExternalStorage")){
					pluginClass.CallStatic("ShowCannotWriteStorageDialog",lang_func.GetPermissionLanguageCode(), gameObject.name, "OnAppQuitMessageOK" );
				}else{
					pluginClass.CallStatic("ShowAppQuitDialog",lang_func.GetPermissionLanguageCode(), gameObject.name, "OnAppQuitMessageOK" );
				}
				
				mPermissionCheckStep = ePermissionCheckStep.Message;
				return;
			}
			else{
				mPermissionCheckStep = ePermissionCheckStep.None;
			}
			
			break;
		case ePermissionCheckStep.Message:
			return;
			
		default:
			break;
		}
		
		switch( currentStatus ) {
		case eDownloadUIStatus.Init		   		: DownloadUIStatusInit();   			break;
		case eDownloadUIStatus.InitDataCheck 	: DownloadUIStatusInitDataCheck();   	break;
		case eDownloadUIStatus.UpdateDataCheckLVL 	: DownloadUIStatusUpdateDataCheckLVL();   	break;
		case eDownloadUIStatus.UpdateDataCheck  : DownloadUIStatusUpdateDataCheck();   	break;
		case eDownloadUIStatus.TermDataCheck 	: DownloadUIStatusTermDataCheck();   	break;
		case eDownloadUIStatus.DownloadStartConfirm     : DownloadUIStatusDownloadStartConfirm();	break;
		case eDownloadUIStatus.SpaceCheck    	: DownloadUIStatusSpaceCheck();   		break;
		case eDownloadUIStatus.Downloading      : DownloadUIStatusDownloading();   		break;
		case eDownloadUIStatus.ResultMsg      	: DownloadUIStatusResultMsg();   		break;
		case eDownloadUIStatus.RetryConfirm      : DownloadUIStatusRetryConfirm();   	break;
		case eDownloadUIStatus.Close			: DownloadUIStatusClose();			   	break;
		case eDownloadUIStatus.Destroy			: DownloadUIStatusDestroy();			break;
		case eDownloadUIStatus.Term				: DownloadUIStatusTerm();				break;
		}
		
		ChangeNextStatus();
	}
	
	[ObfuscationAttribute(Exclude = true)]
	public iDownloadWindow mDownloadWindow;
	
	private void DownloadUIStatusInit()
	{
		mDownloadWindow.Init();
		mDownloadWindow.SetTextBtnYes( GetMsgText( eMES_TABLE_INDEX.BUTTON_YES ) );
		mDownloadWindow.SetTextBtnNo( GetMsgText( eMES_TABLE_INDEX.BUTTON_NO ) );
		mDownloadWindow.SetTextBtnOK( GetMsgText( eMES_TABLE_INDEX.BUTTON_OK ) );
		mDownloadWindow.SetProgressBarLabel( GetMsgText( eMES_TABLE_INDEX.NOWLOADING ) );
		
		SetNextStatus( eDownloadUIStatus.InitDataCheck );
	}
	
	private void DownloadUIStatusInitDataCheck()
	{
		mDownloadWindow.SetText( 400 + (int)eMES_NO.CHECKING );
		mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.CHECKING ) );
		mDownloadWindow.SetTypeCommonWindow( iDownloadWindow.eCommonWindowType.Load );
		mDownloadWindow.Open();
		
		count = 0;
		
		if(!mSuccessCheckLVL){
			#if UNITY_ANDROID && !UNITY_EDITOR
			GooglePlayDownloader.CheckLVL();
			#endif
			
			SetNextStatus( eDownloadUIStatus.UpdateDataCheckLVL );
		}else{
			SetNextStatus( eDownloadUIStatus.UpdateDataCheck );
		}
	}
		
	private bool mSuccessCheckLVL = false;
	private void DownloadUIStatusUpdateDataCheckLVL()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		if(GooglePlayDownloader.IsEnd() == false)
		{
			return;
		}
		if( GooglePlayDownloader.GetResult() == GooglePlayDownloader.RESULT_SUCCESS ){
			mSuccessCheckLVL = true;
			SetNextStatus( eDownloadUIStatus.UpdateDataCheck );
		} else { 
			mSuccessCheckLVL = false;
			mDownloadWindow.SetText( 400 + (int)eMES_NO.CONFIRM_RETRY );
			mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.CONFIRM_RETRY ) );
			SetNextStatus( eDownloadUIStatus.RetryConfirm );
		}
		#else
		SetNextStatus( eDownloadUIStatus.UpdateDataCheck );
		#endif

	}
		
	private void DownloadUIStatusUpdateDataCheck()
	{
		// 0.5秒待つ
		if(count > 30)
		{
			#if UNITY_ANDROID && !UNITY_EDITOR
			if(GooglePlayDownloader.IsMountObb()) {
				mLoading = true;
			}
			#endif
			if( mLoading ) {
				mIsSuccess = true;
				mNextStatus = eDownloadUIStatus.Close;
			}
			else
			{
				mNextStatus = eDownloadUIStatus.DownloadStartConfirm;
			}
			SetNextStatus( eDownloadUIStatus.TermDataCheck );
		}
	
		count ++;
	}
	
	private void DownloadUIStatusTermDataCheck()
	{
		SetNextStatus( mNextStatus );
	}
	
	
	private void DownloadUIStatusDownloadStartConfirm()
	{
		switch ( meStep )
		{
		case eStep.Init:
			mDownloadWindow.SetText( 400 + (int)eMES_NO.CONFIRM_DOWNLOAD_START );
			mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.CONFIRM_DOWNLOAD_START ) );
			mDownloadWindow.SetTypeCommonWindow( iDownloadWindow.eCommonWindowType.YesNo );
			mDownloadWindow.ClearPressBtn();

			count = 0;
			meStep = eStep.Update;
			break;

		case eStep.Update:
			switch ( mDownloadWindow.PressBtn )
			{
			case iDownloadWindow.ePressBtn.CommonYes:
				mNextStatus = eDownloadUIStatus.SpaceCheck;		
				meStep = eStep.Term;
				break;
			case iDownloadWindow.ePressBtn.CommonNo:
				mNextStatus = eDownloadUIStatus.Close;		
				meStep = eStep.Term;
				break;
			default:
				break;
			}
			break;
			
		case eStep.Term:
			meStep = eStep.Init;
			SetNextStatus( mNextStatus );
			break;
		}
		
	}
	
		
	
	private bool mGPDownloading = false;
	private bool mGPDownloaded = false;
	
	private void DownloadUIStatusSpaceCheck()
	{
		bool error = false;
				
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		
		if( expPath == null ){
			UIDebug.Log( "@@@ expPath == null" );
			mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.ERROR_SDCARD_NOT_KNOWABLE ) );
			error = true;
		}

		mGPDownloading = false;
		if( error == true ) {
			SetNextStatus( eDownloadUIStatus.ResultMsg );
		}
		else {
			//既に両方のObbが存在するならダウンロードしない
			string main  = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patch = GooglePlayDownloader.GetPatchOBBPath(expPath);
			
			if (main == null || patch == null) {
				if (mGPDownloading == false) {
					mGPDownloading = GooglePlayDownloader.FetchOBB();
				}
			}
			UIDebug.Log( "@@@ mGPDownloading=" + mGPDownloading );
			if( mGPDownloading == true ) {
				SetNextStatus( eDownloadUIStatus.Downloading );
			} else {
				SetNextStatus( eDownloadUIStatus.RetryConfirm );
			}
		}

	}
	
	private void DownloadUIStatusDownloading()
	{
		switch ( meStep )
		{
		case eStep.Init:
			mDownloadWindow.SetText( 400 + (int)eMES_NO.DOWNLOADING );
			mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.DOWNLOADING ) );
			mDownloadWindow.SetTypeCommonWindow( iDownloadWindow.eCommonWindowType.Load );
			mDownloadWindow.SetProgressBarLabel( "" );
			mDownloadWindow.SetProgressBar( 0, 1 );

			count = 0;
			meStep = eStep.Update;
			break;

		case eStep.Update:	
			if( GooglePlayDownloader.IsEnd() )
			{
				int result = GooglePlayDownloader.GetResult();
				UIDebug.Log( "@@@ result=" + result );
				mNextStatus = eDownloadUIStatus.ResultMsg;
				if( result == GooglePlayDownloader.RESULT_SUCCESS ){
 					mIsSuccess = true;
					mDownloadWindow.SetText( 400 + (int)eMES_NO.DOWNLOADED );
					mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.DOWNLOADED ) );
					GooglePlayDownloader.MountObb();
 					mGPDownloaded = true;
				}
				else if( result == GooglePlayDownloader.RESULT_FAILED_DOWNLOAD ){
					mDownloadWindow.SetText( 400 + (int)eMES_NO.CONFIRM_RETRY );
					mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.CONFIRM_RETRY ) );
					mNextStatus = eDownloadUIStatus.RetryConfirm;
				}
				else if( result == GooglePlayDownloader.RESULT_FAILED_CONNECTION ){
					mDownloadWindow.SetText( 400 + (int)eMES_NO.ERROR_NETWORK );
					mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.ERROR_NETWORK ) );
					mNextStatus = eDownloadUIStatus.RetryConfirm;
				}
				else if( result == GooglePlayDownloader.RESULT_FAILED_SDCARD_FULL ){
					mDownloadWindow.SetText( 400 + (int)eMES_NO.ERROR_SDCARD_SPACE_SHORT );
					mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.ERROR_SDCARD_SPACE_SHORT ) );
				}
				else if( result == GooglePlayDownloader.RESULT_FAILED_SDCARD_MOUNT ){
					mDownloadWindow.SetText( 400 + (int)eMES_NO.ERROR_SDCARD_NOT_KNOWABLE );
					mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.ERROR_SDCARD_NOT_KNOWABLE ) );
				}
				else if( result == GooglePlayDownloader.RESULT_FAILED_SDCARD_WRITE ){
					mDownloadWindow.SetText( 400 + (int)eMES_NO.ERROR_SDCARD_CANNOT_WRITE );
					mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.ERROR_SDCARD_CANNOT_WRITE ) );
				}
				else if( result == GooglePlayDownloader.RESULT_FAILED_MEMORY_FULL ){
					mDownloadWindow.SetText( 400 + (int)eMES_NO.ERROR_MAIN_SPACE_SHORT );
					mDownloadWindow.SetText( GetMsgText( eMES_TABLE_INDEX.ERROR_MAIN_SPACE_SHORT ) );
				}
				meStep = eStep.Term;
			}
			mDownloadWindow.SetProgressBar( GooglePlayDownloader.GetProgress(), GooglePlayDownloader.GetTotal() );
			break;
			
		case eStep.Term:
			meStep = eStep.Init;
			SetNextStatus( mNextStatus );
			break;
		}
	}
	
	private void DownloadUIStatusRetryConfirm()
	{
		switch ( meStep )
		{
		case eStep.Init:
			mDownloadWindow.SetTypeCommonWindow( iDownloadWindow.eCommonWindowType.YesNo );
			mDownloadWindow.ClearPressBtn();

			count = 0;
			meStep = eStep.Update;
			break;
		case eStep.Update:
			switch ( mDownloadWindow.PressBtn )
			{
			case iDownloadWindow.ePressBtn.CommonYes:
				if( mSuccessCheckLVL == true ){
					mNextStatus = eDownloadUIStatus.DownloadStartConfirm;
				} else {
					mNextStatus = eDownloadUIStatus.InitDataCheck;
				}
				meStep = eStep.Term;
				break;
			case iDownloadWindow.ePressBtn.CommonNo:
				mNextStatus = eDownloadUIStatus.Close;		
				meStep = eStep.Term;
				break;
			default:
				break;
			}
			break;
		case eStep.Term:
			meStep = eStep.Init;
			SetNextStatus( mNextStatus );
			break;
		}
	}
	
	
private void DownloadUIStatusResultMsg()
	{
		switch ( meStep )
		{
		case eStep.Init:
			mDownloadWindow.SetTypeCommonWindow( iDownloadWindow.eCommonWindowType.OK );
			mDownloadWindow.ClearPressBtn();

			meStep = eStep.Update;


			break;

		case eStep.Update:
			switch ( mDownloadWindow.PressBtn )
			{
			case iDownloadWindow.ePressBtn.CommonOK:
				mNextStatus = eDownloadUIStatus.Close;
				meStep = eStep.Term;
				break;
			}
			break;

		case eStep.Term:
			meStep = eStep.Init;
			SetNextStatus( mNextStatus );
			break;
		}
	}
	
	private void DownloadUIStatusTermTopMenu()
	{
		SetNextStatus( mNextStatus );
	}
	
	private void DownloadUIStatusClose()
	{
		mDownloadWindow.Close();
		meStep = eStep.Init;
		SetNextStatus( eDownloadUIStatus.Destroy );
	}


	private void DownloadUIStatusDestroy()
	{
		switch ( meStep )
		{
		case eStep.Init:
			if ( mDownloadWindow.IsMove == true ) {
				return;
			}
			mDownloadWindow.Destroy();
			meStep = eStep.Update;
			break;
		case eStep.Update:
			if ( mDownloadWindow.IsCreateWindow == true ) {
				return;
			}
			meStep = eStep.Term;
			break;
		case eStep.Term:
			meStep = eStep.Init;
			SetNextStatus( eDownloadUIStatus.Term );
			break;
		}
	}
	
	private void DownloadUIStatusTerm()
	{
		NGUITools.Destroy( this.gameObject );
		
		if( mIsSuccess ) {
			GotoTitleScene();
		}
		else {
			UnityEngine.Application.Quit();
		}
	}
	
	private void GotoTitleScene()
	{
		//この値によって、ロード画面が表示されます
		Utility.CalcUseScreenRect();
		LoadingSlime.IsLoadOK = true;
		LoadingSlime.Load();
		LoadingSlime.IsDisp = true;
		
		//タイトル画面へ遷移
		Application.LoadLevel( "DQTitle" );
	}

	private enum ePermissionCheckStep
	{
		None 		= 0,
		
		Check 		,
		Message		,
	};

	private ePermissionCheckStep mPermissionCheckStep;

	private eDownloadUIStatus mNextStatus;

	private enum eStep
	{
		Init = 0,
		Update,
		Term,
	}
	private eStep meStep					= eStep.Init;

	private int mMsgNo = 0;

	private enum eMES_NO : int
	{
		CHECKING = 0,
		CONFIRM_DOWNLOAD_START,  
		DOWNLOADING = 10,		
		DOWNLOADED,				
		CONFIRM_RETRY,
		ERROR_NETWORK,
		ERROR_SDCARD_SPACE_SHORT = 20,
		ERROR_SDCARD_NOT_KNOWABLE,
		ERROR_SDCARD_CANNOT_WRITE,
		ERROR_MAIN_SPACE_SHORT,
	}
	private enum eMES_TABLE_INDEX : int
	{
		CHECKING = 0,
		CONFIRM_DOWNLOAD_START,  
		DOWNLOADING,			
		DOWNLOADED,				
		CONFIRM_RETRY,			
		ERROR_NETWORK,			
		ERROR_SDCARD_SPACE_SHORT,
		ERROR_SDCARD_NOT_KNOWABLE,
		ERROR_SDCARD_CANNOT_WRITE,
		ERROR_MAIN_SPACE_SHORT,
		BUTTON_YES,
		BUTTON_NO,
		BUTTON_OK,
		NOWLOADING,
	}

	
	
	private bool mIsSuccess = false;
	private bool mUseObb = false;
	private bool mLoading = false;
	
	private int count = 0;

	public void OnAppQuitMessageOK(string mes)
	{
		Application.Quit();
	}

	private static string GetMsgText( eMES_TABLE_INDEX index )
	{
		if ( lang_func.GetLanguageCode() == eDQ_LANG_CODE.LANG_USA ) {
			return DownloadUIData.msgEnglish[(int)index];
		}
		else if ( lang_func.GetLanguageCode() == eDQ_LANG_CODE.LANG_FRA ) {
			return DownloadUIData.msgFrench[(int)index];
		}
		else if ( lang_func.GetLanguageCode() == eDQ_LANG_CODE.LANG_KAN ) {
			return DownloadUIData.msgSimplifiedChinese[(int)index];
		}
		else if ( lang_func.GetLanguageCode() == eDQ_LANG_CODE.LANG_HAN ) {
			return DownloadUIData.msgTraditionalChinese[(int)index];
		}
		else if ( lang_func.GetLanguageCode() == eDQ_LANG_CODE.LANG_KOR ) {
			return DownloadUIData.msgKorean[(int)index];
		}
		else {
			return DownloadUIData.msgJapanese[(int)index];
		}
	}
	
	private void SetLocalizeFont ()
	{
		UIFont font = null;

		if ( lang_func.GetLanguageCode() == eDQ_LANG_CODE.LANG_KAN ) {
			font = GameObject.Find("FontX32_KAN_Font").GetComponent<UIFont>();
		}
		else if ( lang_func.GetLanguageCode() == eDQ_LANG_CODE.LANG_HAN ) {
			font = GameObject.Find("FontX32_HAN_Font").GetComponent<UIFont>();
		}
		else if ( lang_func.GetLanguageCode() == eDQ_LANG_CODE.LANG_KOR ) {
			font = GameObject.Find("FontX32_KOR_Font").GetComponent<UIFont>();
		}

		if ( font != null ) {
			mDownloadWindow.SetFont(font);
		}
	}

}
