/*
 * Wraps one particle effect object loaded from Resources. Setup removes any earlier instance, then
 * instantiates the prefab inactive under the given parent, raises its materials' render queues and
 * resets its local transform. Each Draw sets emission from the active flag and keeps the object
 * enabled while it is active or while particles are still alive. Cleanup destroys the instance.
 */
using UnityEngine;


public class UnityGlitterEffect
{
    public GameObject prefab;
    public GameObject game_object;
    public bool active;

    public Transform transform { get { return game_object ? game_object.transform : null; } }
    public ParticleSystem particleSystem { get { return game_object ? game_object.particleSystem : null; } }

    public void Setup(string resoure_name, Transform root)
    {
        // Clearing first keeps repeated Setup calls from leaving earlier instances behind.
        Cleanup();
        prefab = Resources.Load(resoure_name) as GameObject;
        if(prefab != null)
        {
            game_object = Object.Instantiate(prefab) as GameObject;
            if(game_object != null)
            {
                game_object.name = prefab.name;
                game_object.SetActive(false);
		        // The transform property reads game_object, so this works only after the
		        // instantiation above.
		        transform.parent = root;

                Utility.ForRenderQueue.EnumerateRenderQueue(transform, (Utility.ForRenderQueue.Param param) =>{
                    // Each material's queue becomes its shader's queue plus the effect offset, so
                    // the effect draws later than the default.
                    param.material.renderQueue = 
                    param.material.shader.renderQueue + Utility.ForRenderQueue.RenderQueueOffsetOf(Utility.ForRenderQueue.RenderQueueOffset.Effect);
                } );
	    	    transform.localPosition = Vector3.zero;
			    transform.localRotation = Quaternion.identity;
			    transform.localScale = Vector3.one;
            }
        }
    }

    public void Cleanup()
    {
        if(game_object != null)
        {
            Object.Destroy(game_object);
        }
    }

    public void Draw()
    {
        // Example: with active false and particles still alive, emission stops but the object
        // stays on until the last particle dies.
        bool game_object_active = (game_object != null) && (active || game_object.particleSystem.IsAlive());
        if(game_object == null) return;
        game_object.particleSystem.enableEmission = active;
        game_object.SetActive(game_object_active);
    }
}
