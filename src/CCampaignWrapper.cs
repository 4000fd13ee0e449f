/*
 * Wraps an Android Java plugin object for three polled server requests: campaign info,
 * distribution codes and authentication codes. Init creates the plugin. For each request the
 * caller calls the Start method, polls the matching IsEnd method, then calls the Get method. The
 * Get method converts the Java results into the structs below only once the request has ended and
 * GetError reports CAMPAIGN_ERROR_NONE. Without a live plugin object every Start returns false,
 * every IsEnd returns true and every Get returns null, so polling loops still finish. Term
 * releases the plugin.
 */
using UnityEngine;
using System;

public class CCampaignWrapper: MonoBehaviour
{	
    /// <summary>
    /// GetError casts the plugin's int straight to this enum, so each member's position fixes the
    /// code it stands for: 0 is NONE, 1 is SERVER_MAINTENACNCE, and so on. Reordering or inserting
    /// members changes the mapping.
    /// </summary>
    public enum Campaign_Error{
        CAMPAIGN_ERROR_NONE = 0,
        CAMPAIGN_ERROR_SERVER_MAINTENACNCE,
        CAMPAIGN_ERROR_NETWORK,
        CAMPAIGN_ERROR_PARAMETER,
        CAMPAIGN_ERROR_SERVER_VERIFICATION,
        CAMPAIGN_ERROR_DOWNLOAD_CANCEL,
        CAMPAIGN_ERROR_MEMORY_SHORTAGE,
        CAMPAIGN_ERROR_DIST_ENDED,
        CAMPAIGN_ERROR_DIST_UNEXIST,
        CAMPAIGN_ERROR_DIST_NG_MEMBER_ONLY,
        CAMPAIGN_ERROR_DIST_NG_REACHEDMAX,
        CAMPAIGN_ERROR_DIST_NG,
        CAMPAIGN_ERROR_AUTH_UNMATCH,
        CAMPAIGN_ERROR_AUTH_USED,
        CAMPAIGN_ERROR_AUTH_ENDED,
        CAMPAIGN_ERROR_AUTH_UNEXIST,
        CAMPAIGN_ERROR_AUTH_NG_MEMBER_ONLY,
        CAMPAIGN_ERROR_AUTH_NG,
        CAMPAIGN_ERROR_SAVEDATA_FAIL,
        CAMPAIGN_ERROR_OTHER
    }

    /// <summary>
    /// Names for the values 0 and 1; CampaignInfoData.campaignType keeps the raw int rather than
    /// this enum.
    /// </summary>
    public enum CampaignType{
        TYPE_AUTH = 0,
        TYPE_DIST,
    }

    /// <summary>
    /// One campaign entry, filled field by field from the plugin's indexed getters in
    /// GetCampaignInfo.
    /// </summary>
    public struct CampaignInfoData {
        public string campaignId;
        public string campaignName;
        public int status;
        public int memberType;
        public int campaignType;
        public DateTime startDate;
        public DateTime endDate;
        public string msg1;
        public string msg2;
        public string msg3;
    }

    public struct CampaignDistCodeData {
        public string distCode;
        public int status;
    }

    public struct CampaignAuthCodeData {
        public int result;
        public int restype;
        public string returnInfo;
    }

    /// <summary>
    /// As GetCampaignInfo builds it, num equals the length of info and is at least 1.
    /// </summary>
    public struct CampaignInfo {
        public int num;
        public CampaignInfoData[] info;
    }

    public struct CampaignDistCode {
        public int num;
        public CampaignDistCodeData[] data;
    }

    public struct CampaignAuthCode {
        public int num;
        public CampaignAuthCodeData[] data;
    }

    /// <summary>
    /// Null until Init and again after Term; a null reference or a zero raw pointer sends each
    /// method down its no-plugin fallback.
    /// </summary>
    private AndroidJavaObject mDALTALORMarketEx = null;
    
    // Use this for initialization
    public void Start() {
    }

    /// <summary>
    /// Obtains the current activity through UnityPlayer's static field and passes it, with a host
    /// string, to the plugin constructor; the using block releases only the UnityPlayer class
    /// reference.
    /// </summary>
    public void Init() {
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            AndroidJavaObject jo = (AndroidJavaObject)jc.GetStatic<AndroidJavaObject>("currentActivity");
            mDALTALORMarketEx = new AndroidJavaObject("com/square_zenvivel/android_googleplay/dq8j/plugin/DALTALORMarketEx", jo, "gp.sqexm.net");
        }
    }

    public string GetLibVersion() {
        if (this.mDALTALORMarketEx != null && this.mDALTALORMarketEx.GetRawObject() != IntPtr.Zero) {
            return this.mDALTALORMarketEx.Call<string>("GetLibVersion");
        }
        return null;
    }

    public string GetBreakSession() {
        return String.Empty;
    }

    public bool StartGetCampaignInfo() {
        if (this.mDALTALORMarketEx != null && this.mDALTALORMarketEx.GetRawObject() != IntPtr.Zero) {
            return this.mDALTALORMarketEx.Call<bool>("StartGetCampaignInfo");
        }
        return false;
    }

    /// <summary>
    /// Reports true without a plugin so that a caller polling for completion is not left waiting;
    /// the following Get call then yields null.
    /// </summary>
    public bool IsEndGetCampaignInfo() {
        if (this.mDALTALORMarketEx != null && this.mDALTALORMarketEx.GetRawObject() != IntPtr.Zero) {
            return this.mDALTALORMarketEx.Call<bool>("IsEndGetCampaignInfo");
        }
        return true;
    }

    /// <summary>
    /// Returns null when the plugin is missing, the request has not ended, an error is set or the
    /// list is empty, so null alone does not say which case occurred.
    /// </summary>
    public CampaignInfo? GetCampaignInfo() {
        if (this.mDALTALORMarketEx != null &&  this.mDALTALORMarketEx.GetRawObject() != IntPtr.Zero && IsEndGetCampaignInfo() && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE) {
            AndroidJavaObject info = this.mDALTALORMarketEx.Call<AndroidJavaObject>("GetCampaignInfo");
            if (info != null && info.GetRawObject() != IntPtr.Zero) {
                int num = info.Call<int>("GetCount");
                if (num > 0) {
                    CampaignInfoData[] infoData = new CampaignInfoData[num];

                    for(int i = 0; i < num; i++) {
                        infoData[i].campaignId = info.Call<string>("GetCampaignId", i);
                        infoData[i].campaignName = info.Call<string>("GetCampaignName", i);
                        infoData[i].status = info.Call<int>("GetStatus", i);
                        infoData[i].memberType = info.Call<int>("GetMemberType", i);
                        infoData[i].campaignType = info.Call<int>("GetCampaignType", i);
                        AndroidJavaObject date;
                        int year;
                        int month;
                        int day;
                        int hour;
                        int min;
                        int sec;

                        // The java.util.Date getters count years from 1900 and months from 0,
                        // hence the +1900 and +1; for example, a getMonth of 0 becomes month 1.
                        date = info.Call<AndroidJavaObject>("GetStartDate", i);
                        year = date.Call<int>("getYear") + 1900;
                        month = date.Call<int>("getMonth") + 1;
                        day = date.Call<int>("getDate");
                        hour = date.Call<int>("getHours");
                        min = date.Call<int>("getMinutes");
                        sec = date.Call<int>("getSeconds");

                        // The DateTime is built from the Java date's local fields and has
                        // unspecified kind.
                        infoData[i].startDate = new DateTime(year, month, day, hour, min, sec);

                        date = info.Call<AndroidJavaObject>("GetEndDate", i);
                        year = date.Call<int>("getYear") + 1900;
                        month = date.Call<int>("getMonth") + 1;
                        day = date.Call<int>("getDate");
                        hour = date.Call<int>("getHours");
                        min = date.Call<int>("getMinutes");
                        sec = date.Call<int>("getSeconds");
                        infoData[i].endDate = new DateTime(year, month, day, hour, min, sec);

                        infoData[i].msg1 = info.Call<string>("GetMsg1", i);
                        infoData[i].msg2 = info.Call<string>("GetMsg2", i);
                        infoData[i].msg3 = info.Call<string>("GetMsg3", i);
                    }
                    var campaignInfo = new CampaignInfo();
                    campaignInfo.info = infoData;
                    campaignInfo.num = num;

                    return campaignInfo;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Forwards the campaign ID to the plugin's StartGetCampaignDistCode; returns false without a
    /// plugin.
    /// </summary>
    public bool StartDistCode(string campaignID) {
        if (this.mDALTALORMarketEx != null && this.mDALTALORMarketEx.GetRawObject() != IntPtr.Zero) {
            return this.mDALTALORMarketEx.Call<bool>("StartGetCampaignDistCode", campaignID);
        }
        return false;
    }

    public bool IsEndDistCode() {
        if (this.mDALTALORMarketEx != null && this.mDALTALORMarketEx.GetRawObject() != IntPtr.Zero) {
            return this.mDALTALORMarketEx.Call<bool>("IsEndGetCampaignDistCode");
        }
        return true;
    }

    /// <summary>
    /// Uses the same gating as GetCampaignInfo; each entry takes its code from the plugin's
    /// GetReturnCode and its status from GetStatus.
    /// </summary>
    public CampaignDistCode? GetDistCode() {
        if (this.mDALTALORMarketEx != null && this.mDALTALORMarketEx.GetRawObject() != IntPtr.Zero && IsEndDistCode() && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE) {
            AndroidJavaObject code = this.mDALTALORMarketEx.Call<AndroidJavaObject>("GetCampaignDistCode");
            if (code != null && code.GetRawObject() != IntPtr.Zero) {
                int num = code.Call<int>("GetCount");
                if (num > 0) {
                    CampaignDistCodeData[] codeData = new CampaignDistCodeData[num];

                    for(int i = 0; i < num; i++) {
                        codeData[i].distCode = code.Call<string>("GetReturnCode", i);
                        codeData[i].status = code.Call<int>("GetStatus", i);
                    }
                    var campaignDistCode = new CampaignDistCode();
                    campaignDistCode.num = num;
                    campaignDistCode.data = codeData;

                    return campaignDistCode;
                }
            }
        }
        return null;
    }
    
    /// <summary>
    /// Sends both the ID and the code to the plugin; the outcome is read through GetAuthCodeResult
    /// once IsEndAuthCode is true.
    /// </summary>
    public bool StartAuthCode(string campaignID, string campaignCode) {
        if (this.mDALTALORMarketEx != null && this.mDALTALORMarketEx.GetRawObject() != IntPtr.Zero) {
            return this.mDALTALORMarketEx.Call<bool>("StartAuthCode", campaignID, campaignCode);
        }
        return false;
    }

    public bool IsEndAuthCode() {
        if (this.mDALTALORMarketEx != null && this.mDALTALORMarketEx.GetRawObject() != IntPtr.Zero) {
            return this.mDALTALORMarketEx.Call<bool>("IsEndAuthCode");
        }
        return true;
    }

    /// <summary>
    /// Reads every auth entry but returns only the returnInfo of entry 0. It returns null in the
    /// same missing, unfinished, error and empty cases as the other Get methods.
    /// </summary>
    public string GetAuthCodeResult() {
        if (this.mDALTALORMarketEx != null && this.mDALTALORMarketEx.GetRawObject() != IntPtr.Zero && IsEndAuthCode() && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE) {
            AndroidJavaObject code = this.mDALTALORMarketEx.Call<AndroidJavaObject>("GetAuthCode");
            if (code != null && code.GetRawObject() != IntPtr.Zero) {
                int num = code.Call<int>("GetCount");
                if (num > 0) {
                    CampaignAuthCodeData[] codeData = new CampaignAuthCodeData[num];
                    for(int i = 0; i < num; i++) {
                        codeData[i].restype = code.Call<int>("GetRestype", i);
                        codeData[i].result = code.Call<int>("GetStatus", i);
                        codeData[i].returnInfo = code.Call<string>("GetReturnInfo1", i);
                    }

                    return codeData[0].returnInfo;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Without a plugin object, reports CAMPAIGN_ERROR_MEMORY_SHORTAGE, which also blocks every Get
    /// method because they require CAMPAIGN_ERROR_NONE.
    /// </summary>
    public Campaign_Error GetError(){
        if (this.mDALTALORMarketEx != null && this.mDALTALORMarketEx.GetRawObject() != IntPtr.Zero) {
            return (Campaign_Error)this.mDALTALORMarketEx.Call<int>("GetError");
        }
        return Campaign_Error.CAMPAIGN_ERROR_MEMORY_SHORTAGE;
    }

    /// <summary>
    /// Disposes the Java reference and clears the field, so later calls take the no-plugin paths
    /// until Init runs again.
    /// </summary>
    public void Term() {
        if (this.mDALTALORMarketEx != null) {
            this.mDALTALORMarketEx.Dispose();
            this.mDALTALORMarketEx = null;
        }
    }
}
