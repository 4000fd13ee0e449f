/// <summary>
/// Opens a companion app on Android through Unity's Java bridge, or else its store page. CallApp
/// turns the URL scheme into a VIEW intent and asks the package manager which activities can handle
/// it. It starts the activity only when at least one match exists, and returns whether it did.
/// CallStore hands a fixed store link to Unity and always returns true.
/// </summary>
public static class DQPortalUtility
{
    private const string mURLScheme      = "com.square-zenvivel.dqportal://";

    public static bool CallApp()
    {
        UIDebug.Log("DQPortalUtility.CallApp()");

        // Stays false when no activity matches or when any Java call throws, because the catch
        // below swallows the exception.
        bool Result = false;
        UnityEngine.AndroidJavaClass      uk = null;    // UnityPlayer用.
        UnityEngine.AndroidJavaObject     jc = null;    // UnityPlayer用.
        UnityEngine.AndroidJavaObject     pm = null;    // PackageManager用.
        UnityEngine.AndroidJavaClass      uc = null;    // Uri用.
        UnityEngine.AndroidJavaObject      u = null;    // Uri用.
        UnityEngine.AndroidJavaObject onew_i = null;    // 起動用.
        UnityEngine.AndroidJavaObject onew_l = null;    // 起動用.
            
        try
        {
            uk     = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jc     = uk.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");

            pm     = jc.Call<UnityEngine.AndroidJavaObject>("getPackageManager");

            uc     = new UnityEngine.AndroidJavaClass("android.net.Uri");
            u      = uc.CallStatic<UnityEngine.AndroidJavaObject>("parse"        , new object[] { DQPortalUtility.mURLScheme });

            onew_i = new UnityEngine.AndroidJavaObject("android.content.Intent", new object[] { "android.intent.action.VIEW", u });
            // MATCH_DEFAULT_ONLY keeps only activities that accept default-category intents, which
            // are the ones startActivity resolves against.
            onew_l = pm.Call<UnityEngine.AndroidJavaObject>("queryIntentActivities", new object[] { onew_i, pm.GetStatic<int>("MATCH_DEFAULT_ONLY") });

            if(0 < onew_l.Call<int>("size"))
            {
                jc.Call("startActivity", new object[] { onew_i });
                Result = true;
            }
        }
        catch(System.Exception)
        {
        }

        // Releases the Java references in reverse order of creation, whether or not the try
        // finished; the null checks skip objects never created because an earlier call threw.
        if(onew_l != null) onew_l.Dispose();
        if(onew_i != null) onew_i.Dispose();
        if(u      != null) u     .Dispose();
        if(uc     != null) uc    .Dispose();
        if(pm     != null) pm    .Dispose();
        if(jc     != null) jc    .Dispose();
        if(uk     != null) uk    .Dispose();

        return Result;
    }

    public static bool CallStore()
    {
        UIDebug.Log("DQPortalUtility.CallStore()");

        UnityEngine.Application.OpenURL("https://play.google.com/store/apps/details?id=com.square_zenvivel.android_googleplay.dqportal_gp");

        // True only means the URL was passed to OpenURL, not that a store page actually opened.
        return true;
    }
}
