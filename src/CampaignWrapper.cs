/*
 * Wraps a Java plugin object, reached through Unity's Android bridge, so game code can list
 * promotional campaigns, request distribution codes and check entered campaign codes. Init must
 * run first to build that object, and every later call returns a fallback when it is absent. Each
 * request runs in the same order: a Start call begins it, an IsEnd call is polled until true, then
 * a Get call copies the plugin's indexed results into C# structs, but only while GetError reports
 * no error. Term disposes the object and returns the wrapper to its pre-Init state.
 */
using UnityEngine;

public class CampaignWrapper : MonoBehaviour
{
	// 3.キャンペーンの種類
	public enum CampaignType
	{
		/// <summary>
		/// The campaignType field of CampaignInfoData holds these values as a plain int, not as
		/// this enum.
		/// </summary>
		TYPE_AUTH				= 0,
		TYPE_DIST				= 1,
	};

	public enum Campaign_Error
	{
		/// <summary>
		/// GetError casts the plugin's integer straight to this enum, so these numbers must equal
		/// the plugin's codes; a value outside 0 to 19 still casts, giving an unnamed member.
		/// </summary>
		CAMPAIGN_ERROR_NONE = 0,
		CAMPAIGN_ERROR_SERVER_MAINTENACNCE = 1,
		CAMPAIGN_ERROR_NETWORK = 2,
		CAMPAIGN_ERROR_PARAMETER = 3,
		CAMPAIGN_ERROR_SERVER_VERIFICATION = 4,
		CAMPAIGN_ERROR_DOWNLOAD_CANCEL = 5,
		CAMPAIGN_ERROR_MEMORY_SHORTAGE = 6,
		
		CAMPAIGN_ERROR_DIST_ENDED = 7,
		CAMPAIGN_ERROR_DIST_UNEXIST = 8,
		CAMPAIGN_ERROR_DIST_NG_MEMBER_ONLY = 9,
		CAMPAIGN_ERROR_DIST_NG_REACHEDMAX = 10,
		CAMPAIGN_ERROR_DIST_NG = 11,
		
		CAMPAIGN_ERROR_AUTH_UNMATCH = 12,
		CAMPAIGN_ERROR_AUTH_USED = 13,
		CAMPAIGN_ERROR_AUTH_ENDED = 14,
		CAMPAIGN_ERROR_AUTH_UNEXIST = 15,
		CAMPAIGN_ERROR_AUTH_NG_MEMBER_ONLY = 16,
		CAMPAIGN_ERROR_AUTH_NG = 17,
		CAMPAIGN_ERROR_SAVEDATA_FAIL = 18,
		
		CAMPAIGN_ERROR_OTHER = 19,
	};

	public struct CampaignInfoData
	{
		public string campaignId;
		public string campaignName;
		public int status;
		public int memberType;
		public int campaignType;
		public System.DateTime startDate;
		public System.DateTime endDate;
		public string msg1;
		public string msg2;
		public string msg3;
	};
	
	public struct CampaignInfo
	{
		public int num;
		public CampaignInfoData[] info;
	};
	
	public struct CampaignDistCodeData
	{
		public string distCode;
		public int status;
	};
	
	public struct CampaignDistCode
	{
		public int num;
		public CampaignDistCodeData[] data;
	};
	
	public struct CampaignAuthCodeData
	{
		public int result;
		public int restype;
		public string returnInfo;
	};

	public struct CampaignAuthCode
	{
		public int num;
		public CampaignAuthCodeData[] data;
	};

	/// <summary>
	/// Null until Init and again after Term; every method checks both for null and for a non-zero
	/// raw Java pointer before calling the plugin.
	/// </summary>
	private AndroidJavaObject mDALTALORMarketEx;

	// 1.初期化処理
	public void Start()
	{
	}
	/// <summary>
	/// Start is empty, so this must be called explicitly; it looks up the current Android activity
	/// and passes it, with a string argument, to the plugin constructor.
	/// </summary>
	public void Init()
	{
		using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			var activity = player.GetStatic<AndroidJavaObject>("currentActivity");
			mDALTALORMarketEx = new AndroidJavaObject("com/lanritix/android_googleplay/dq8j/plugin/DALTALORMarketEx", activity, "dev-gp.campaign.example");
		}
	}

	// 2.SDKバージョン情報取得
	public string GetLibVersion() {
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			return mDALTALORMarketEx.Call<string>("GetLibVersion");
		}
		return null;
	}

	// ※セッションブレイクは無し
	public string GetBreakSession()
	{
		return string.Empty;
	}

	// 4.キャンペーン情報取得
	public bool StartGetCampaignInfo()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			return mDALTALORMarketEx.Call<bool>("StartGetCampaignInfo");
		}
		// false means no request was started, either because the plugin is missing or because the
		// plugin itself returned false.
		return false;
	}

	public bool IsEndGetCampaignInfo()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			return mDALTALORMarketEx.Call<bool>("IsEndGetCampaignInfo");
		}
		// Without a plugin this reports finished, so a caller polling until true stops instead of
		// looping forever; the Get call that follows then returns null.
		return true;
	}

	public CampaignInfo? GetCampaignInfo()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			// Results are read only once the request has ended with CAMPAIGN_ERROR_NONE; every
			// other case falls through to null, as do a null result object and a count of 0, so an
			// empty list also comes back as null.
			if( IsEndGetCampaignInfo() && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE ) {
				using (var campaignInfo = mDALTALORMarketEx.Call<AndroidJavaObject>("GetCampaignInfo"))
				if( campaignInfo != null && campaignInfo.GetRawObject() != System.IntPtr.Zero ) {
					// 4.キャンペーン情報取得
					int num = campaignInfo.Call<int>("GetCount");
					if( num > 0 ) {
						CampaignInfoData[] info = new CampaignInfoData[ num ];
						for( int i = 0; i < num; ++i ) {
							info[ i ].campaignId = campaignInfo.Call<string>("GetCampaignId", i);
							info[ i ].campaignName = campaignInfo.Call<string>("GetCampaignName", i);
							info[ i ].status = campaignInfo.Call<int>("GetStatus", i);
							info[ i ].memberType = campaignInfo.Call<int>("GetMemberType", i);
							info[ i ].campaignType = campaignInfo.Call<int>("GetCampaignType", i);
							// 開始日時
							var obj = campaignInfo.Call<AndroidJavaObject>("GetStartDate", i);
							// getYear counts from 1900 and getMonth from 0, so a getYear of 100
							// and a getMonth of 0 become year 2000, month 1; getDate is already
							// the 1-based day, and the fields are read in the device's default
							// time zone.
							int year = obj.Call<int>("getYear") + 1900;
							int month = obj.Call<int>("getMonth") + 1;
							int day = obj.Call<int>("getDate");
							int hour = obj.Call<int>("getHours");
							int minute = obj.Call<int>("getMinutes");
							int second = obj.Call<int>("getSeconds");
							info[ i ].startDate = new System.DateTime( year, month, day, hour, minute, second );
							obj.Dispose();
							// 終了日時
							obj = campaignInfo.Call<AndroidJavaObject>("GetEndDate", i);
							year = obj.Call<int>("getYear") + 1900;
							month = obj.Call<int>("getMonth") + 1;
							day = obj.Call<int>("getDate");
							hour = obj.Call<int>("getHours");
							minute = obj.Call<int>("getMinutes");
							second = obj.Call<int>("getSeconds");
							info[ i ].endDate = new System.DateTime( year, month, day, hour, minute, second );
							obj.Dispose();
							
							info[ i ].msg1 = campaignInfo.Call<string>("GetMsg1", i);
							info[ i ].msg2 = campaignInfo.Call<string>("GetMsg2", i);
							info[ i ].msg3 = campaignInfo.Call<string>("GetMsg3", i);
						}
						return new CampaignInfo(){ num = num, info = info };
					}
				}
			}
		}
		return null;
	}
	
	// 5.配布コード発行
	public bool StartDistCode(string campaignID)
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			return mDALTALORMarketEx.Call<bool>("StartGetCampaignDistCode", campaignID);
		}
		return false;
	}

	public bool IsEndDistCode()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			return mDALTALORMarketEx.Call<bool>("IsEndGetCampaignDistCode");
		}
		return true;
	}
	
	public CampaignDistCode? GetDistCode()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			// Same guards as GetCampaignInfo: the request must be finished, with no error, a
			// non-null result and a count above 0, or the result is null.
			if( IsEndDistCode() && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE ) {
				using (var distInfo = mDALTALORMarketEx.Call<AndroidJavaObject>("GetCampaignDistCode"))
				if( distInfo != null && distInfo.GetRawObject() != System.IntPtr.Zero ) {
					var num = distInfo.Call<int>("GetCount");
					if( num > 0 ) {
						CampaignDistCodeData[] data = new CampaignDistCodeData[ num ];
						for( int i = 0; i < num; ++i ) {
							data[ i ].distCode = distInfo.Call<string>("GetReturnCode", i);
							data[ i ].status = distInfo.Call<int>("GetStatus", i);
						}
						return new CampaignDistCode(){ num = num, data = data };
					}
				}
			}
		}
		return null;
	}
	// 7.キャンペーン認証コード検証
	public bool StartAuthCode(string campaignID, string campaignCode)
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			return mDALTALORMarketEx.Call<bool>("StartAuthCode", campaignID, campaignCode);
		}
		return false;
	}

	public bool IsEndAuthCode()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			return mDALTALORMarketEx.Call<bool>("IsEndAuthCode");
		}
		return true;
	}
	
	public string GetAuthCodeResult()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			// Same guards as the other Get calls; a null return covers a missing plugin, an
			// unfinished request, any error and an empty result.
			if( IsEndAuthCode() && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE ) {
				using (var authInfo = mDALTALORMarketEx.Call<AndroidJavaObject>("GetAuthCode"))
				if( authInfo != null && authInfo.GetRawObject() != System.IntPtr.Zero ) {
					int num = authInfo.Call<int>("GetCount");
					if( num > 0 ) {
						CampaignAuthCodeData[] data = new CampaignAuthCodeData[ num ];
						for( int i = 0; i < num; ++i ) {
							data[ i ].restype = authInfo.Call<int>("GetRestype", i);
							data[ i ].result = authInfo.Call<int>("GetStatus", i);
							data[ i ].returnInfo = authInfo.Call<string>("GetReturnInfo1", i);
						}
						var ret = new CampaignAuthCode(){ num = num, data = data };
						// Only the first entry's returnInfo leaves this method; with a count of 2,
						// the second entry is read but not returned.
						return data[0].returnInfo;
					}
				}
			}
		}
		return null;
	}

	// ※この処理は必ずUnityのGUIスレッドから呼んでください
	// 8.エラー取得
	public Campaign_Error GetError() {
		// Without a plugin object this reports CAMPAIGN_ERROR_MEMORY_SHORTAGE rather than NONE,
		// which also makes every Get method return null.
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			// Each Get method requires this to be CAMPAIGN_ERROR_NONE, so any non-zero code from
			// the plugin makes them all return null.
			return (Campaign_Error)mDALTALORMarketEx.Call<int>("GetError");
		}
		// 取得失敗
		return Campaign_Error.CAMPAIGN_ERROR_MEMORY_SHORTAGE;
	}
	
	// 9.終了処理
	public void Term()
	{
		if(mDALTALORMarketEx != null) {
			// The field is nulled after disposal so that every method takes its no-plugin branch;
			// Init must run again before any new request.
			mDALTALORMarketEx.Dispose();
			mDALTALORMarketEx = null;
		}
	}
}
