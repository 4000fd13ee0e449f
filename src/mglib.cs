/*
 * Static front end over a single mgCDrawManager plus Unity's camera and render settings. mgInit
 * must run before the getters, since mgGetTextureManager and every light helper dereference the
 * manager it creates. The light helpers do nothing, or return white, when the manager has no light
 * info. Screen tests use the active Unity camera, and fog values are remapped into Unity linear
 * fog.
 */
using UnityEngine;

public static class mglib
{
	public enum ObjLight
	{
		None = -1,
		Map,
		NUM
	}

	private static mgCDrawManager drawManager;

	private static Color backgroundColor;

	public static float fog_density = 1f;

	public static void mgInit(SCR screen_mode)
	{
		mglib.drawManager = new mgCDrawManager();
		mglib.drawManager.InitDrawManager();
	}

	public static mgCDrawManager mgGetDrawManager()
	{
		return mglib.drawManager;
	}

	public static mgCTextureManager mgGetTextureManager()
	{
		return mglib.drawManager.GetTextureManager();
	}

	public static bool mgTransWorldScreen(out Vector3 vi, Vector3 v)
	{
		// The point is converted to Unity space and then to GUI coordinates, which the checks
		// below treat as centred. A point counts as on screen within half the width and height
		// either way: a 640 by 480 screen accepts x from -320 to 320 and y from -240 to 240.
		vi = Utility.WorldToTouchGUI(App.cameraManager.GetActiveUnityCamera(), Conversion.DQ8ToUnityPos(v));
		int screenWidth = mglib.mgGetDrawManager().GetScreenWidth();
		int screenHeight = mglib.mgGetDrawManager().GetScreenHeight();
		if ((float)(-screenWidth / 2) > vi.x || vi.x > (float)(screenWidth / 2))
		{
			return false;
		}
		if ((float)(-screenHeight / 2) > vi.y || vi.y > (float)(screenHeight / 2))
		{
			return false;
		}
		return true;
	}

	public static bool mgInsideScreen(mgVu0FBOX box)
	{
		Camera activeUnityCamera = App.cameraManager.GetActiveUnityCamera();
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(activeUnityCamera);
		Bounds bounds = Conversion.DQ8ToUnityBox(box);
		return GeometryUtility.TestPlanesAABB(planes, bounds);
	}

	public static void mgFogEnable(bool flag)
	{
		RenderSettings.fog = flag;
	}

	public static bool mgGetFogEnable()
	{
		return RenderSettings.fog;
	}

	public static void mgSetFogParam(mgFogParam fog, float ratio = 1f)
	{
		// The colour's alpha is forced to 1 before it is applied.
		fog.fogcolor.a = 1f;
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogColor = fog.fogcolor;
		float num = fog.fog_min * mglib.fog_density;
		float num2 = fog.fog_max * mglib.fog_density;
		// fog_min and fog_max, scaled by fog_density, are the fog amounts at fog_near and fog_far.
		// The line through those points is extended to amounts 0 and 1, and the result is scaled
		// by 0.05. With near 100, far 200, min 0, max 0.5 and density 1, the slope is 200, start
		// 100 and end 300, giving Unity distances 5 and 15.
		float f = (fog.fog_far - fog.fog_near) / (num2 - num);
		float num3 = fog.fog_near + f * (0f - num);
		float num4 = fog.fog_far + f * (1f - num2);
		RenderSettings.fogStartDistance = num3 * 0.05f;
		RenderSettings.fogEndDistance = num4 * 0.05f;
	}

	public static void mgGetLight(ref DirLight[] lset)
	{
		mgCDrawManager mgCDrawManager = mglib.mgGetDrawManager();
		mgLightInfo lightInfo = mgCDrawManager.GetLightInfo();
		if (lightInfo != null)
		{
			lightInfo.GetDirLight(ref lset);
		}
	}

	public static void mgSetLight(DirLight[] light)
	{
		mgCDrawManager mgCDrawManager = mglib.mgGetDrawManager();
		mgLightInfo lightInfo = mgCDrawManager.GetLightInfo();
		if (lightInfo != null)
		{
			lightInfo.SetDirLight(light);
		}
	}

	public static void mgSetLight(int no, Vector3 dir, Color lightcolor)
	{
		mgCDrawManager mgCDrawManager = mglib.mgGetDrawManager();
		mgLightInfo lightInfo = mgCDrawManager.GetLightInfo();
		if (lightInfo != null)
		{
			lightInfo.GetDirLight(no, out DirLight dirLight);
			dirLight.dir = dir;
			dirLight.color = lightcolor;
		}
	}

	public static void mgSetLight(int no, DirLight light)
	{
		mgCDrawManager mgCDrawManager = mglib.mgGetDrawManager();
		mgLightInfo lightInfo = mgCDrawManager.GetLightInfo();
		if (lightInfo != null)
		{
			lightInfo.SetDirLight(no, light);
		}
	}

	public static void mgSetAmbient(Color ambient)
	{
		mgCDrawManager mgCDrawManager = mglib.mgGetDrawManager();
		mgLightInfo lightInfo = mgCDrawManager.GetLightInfo();
		if (lightInfo != null)
		{
			lightInfo.SetAmbient(ambient);
		}
	}

	public static Color mgGetAmbient()
	{
		mgCDrawManager mgCDrawManager = mglib.mgGetDrawManager();
		mgLightInfo lightInfo = mgCDrawManager.GetLightInfo();
		if (lightInfo != null)
		{
			return lightInfo.GetAmbient();
		}
		return Color.white;
	}

	public static void mgSetBackGround(Color bgcol)
	{
		// Only stored here; mgGetBackGround reads it back.
		mglib.backgroundColor = bgcol;
	}

	public static Color mgGetBackGround()
	{
		return mglib.backgroundColor;
	}
}
