/*
 * Sets the playback speed of the listed clips on this object's Animation component. It applies
 * once at Start and, when runtimeUpdate is set, every frame so that edits take effect live.
 * ExecuteInEditMode lets this also run in the editor.
 */
using UnityEngine;

#pragma warning disable 169

[AddComponentMenu("touch/Common/TweakAnimationSpeed")]
[ExecuteInEditMode]
public class TweakAnimationSpeed : MonoBehaviour
{
	[System.Serializable]
	public class Setting
	{
		public AnimationClip clip;
		public float speed;
	}
	
    public bool runtimeUpdate;
    public Setting[] animSettings;
	
    private void Start()
    {
        this.ApplyAnimSpeed();
        // Turning the component off when runtimeUpdate is false stops Update after the first
        // apply.
        this.enabled = this.runtimeUpdate;
    }
	
    private void Update()
    {
        if (this.runtimeUpdate)
        {
            this.ApplyAnimSpeed();
        }
    }

    private void ApplyAnimSpeed()
    {
		if (this.animSettings == null)
		{
			return;
		}

        for (int i = 0; i < this.animSettings.Length; ++i)
        {
            if (this.animSettings[i].clip)
            {
                // The animation state is looked up by clip name, so the clip must be added to this
                // object's Animation; entries with no clip are skipped.
                this.animation[this.animSettings[i].clip.name].speed = this.animSettings[i].speed;
            }
        }
    }
}
