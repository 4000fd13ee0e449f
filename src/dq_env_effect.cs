/*
 * Holds the rain texture names and the particle records for rain, and wraps a weather particle
 * prefab attached to the map. Setup loads the prefab, instantiates it inactive under the map root
 * and registers an active switcher with the map manager. If any step fails, the finally block
 * removes the switcher and destroys the instance. Draw hands the active camera to the effect and
 * turns its switcher on. Cleanup removes the switcher and destroys the object.
 */
using UnityEngine;

public static class dq_env_effect {
	public const string rain_texture_filepath = "effect/rain_tex.img";
	public const string rain_texture_name = "rain_tex";
}

public class RAIN_PRIM : CppClass {
	public sceVu0FVECTOR p;
	public sceVu0FVECTOR v;
	public float len;
	public int life;
}

public class RAIN_DROPS : CppClass {
	public sceVu0FVECTOR p;
	public float alpha;
}

internal class UnityWeatherEffect : CppClass
{
    public GameObject prefab;
    public WeatherParticleSystem weather;
    public bool visible;

    /// <summary>
    /// Non-null only after a successful Setup, because Setup first clears it through Cleanup.
    /// </summary>
    private UnityMapManager.ActiveSwitcher switcher;

    public Transform transform { get { return weather ? weather.transform : null; } }
    public Transform complianceTarget {
        get { return weather ? weather.complianceTarget : null; }
        set { if(weather) weather.complianceTarget = value; }
    }
    public float distance { 
        get { return weather ? weather.distance : 0; }
        set { if(weather) weather.distance = value; }
    }
    public ParticleSystem particleSystem { get { return weather ? weather.particleSystem : null; } }

    public void Setup(string resoure_name)
    {
        Cleanup();
        Transform mapRoot = (App.unityMain != null && App.unityMain.mapManager != null) ?
            App.unityMain.mapManager.mapRoot : null;
        // Without a map root there is nowhere to attach the effect, so nothing is created.
        if (!mapRoot)
        {
            return;
        }

        bool seccess = false;
        GameObject ins = null;

        prefab = (GameObject)Resources.Load(resoure_name);
        // The try/finally undoes a partly built effect even when an exception is thrown partway
        // through setup.
        try{
        if (prefab)
        {
            ins = (GameObject)Object.Instantiate(prefab);
            if (ins)
            {
                ins.name = prefab.name;
                weather = ins.GetComponent<WeatherParticleSystem>();
                if (weather)
                {
		            // Starts inactive, and Draw later sets the switcher active.
		            ins.SetActive(false);
                    // The transform property reads weather, so it works only once weather is
                    // assigned.
                    transform.parent = mapRoot;

                    switcher = new UnityMapManager.ActiveSwitcher();
                    if (switcher != null)
                    {
                        switcher.game_object = ins;
                        App.unityMain.mapManager.AddActiveSwitcher(switcher);
                        seccess = true;
                    }
                }
            }
        }}finally{
        // On failure the switcher is taken off the map manager and the instance is destroyed.
        if (!seccess)
        {
            if (switcher != null)
            {
                App.unityMain.mapManager.RemoveActiveSwitcher(switcher);
                switcher = null;
            }
            if (ins)
            {
		        Object.Destroy(ins);
            }
        }}
    }
    public void Cleanup()
    {
        if (switcher != null)
        {
            App.unityMain.mapManager.RemoveActiveSwitcher(switcher);
            switcher = null;
        }

        if (weather)
        {
            // Destroys the whole game object, not only the component.
            Object.Destroy(weather.gameObject);
            weather = null;
        }
    }

    public void Draw()
    {
        if (!weather)
        {
            return;
        }

        // Without a switcher the object is forced off and never shown.
        if(switcher == null)
        {
            weather.gameObject.SetActive(false);
            return;
        }

        if (visible == false)
        {
            return;
        }

        // With no active camera, nothing is updated this frame.
        if (!App.cameraManager || !App.cameraManager.GetActiveUnityCamera())
        {
            return;
        }

        // Hands the active camera's transform to the weather component before activation.
        complianceTarget = App.cameraManager.GetActiveUnityCamera().transform;

        // Draw only ever sets active to true and never turns the switcher off.
        switcher.active = true;
    }

    public bool HasBeenSetup()
    {
        return weather ? true : false;
    }
}
