/*
 * Sets textures on a list of materials when the scene starts, then destroys its own GameObject.
 * For each parameter it picks textureGareki or textureNormal, depending on save map flag 20. Null
 * or missing entries are logged, and those entries are skipped.
 */
using System;
using UnityEngine;

// Token: 0x0200056D RID: 1389
public class x05mapKairouGareki : MonoBehaviour
{
	// Token: 0x06003971 RID: 14705 RVA: 0x00168A8E File Offset: 0x00166C8E
	public x05mapKairouGareki()
	{
	}

	// Token: 0x06003972 RID: 14706 RVA: 0x00168A98 File Offset: 0x00166C98
	private void Start()
	{
		if (this.changeList == null)
		{
			global::Debug.LogError("changeList is null", this);
			return;
		}
		if (dq_main.SaveData == null)
		{
			global::Debug.LogError("dq_main.SaveData is null", this);
			return;
		}
		// The flag is read once, so every material in the pass gets the same state.
		bool mapFlagOnOff = dq_main.SaveData.GetMapFlagOnOff(20);
		foreach (x05mapKairouGareki.Changer changer in this.changeList)
		{
			if (changer == null)
			{
				global::Debug.LogError("changer is null", this);
			}
			else if (!changer.target)
			{
				// Unity's bool test is false for null and for destroyed objects. ReferenceEquals
				// tells a true null apart from a missing reference.
				global::Debug.LogError("changer.target is " + ((!object.ReferenceEquals(changer.target, null)) ? "missing" : "null"), this);
			}
			else if (changer.parameters == null)
			{
				global::Debug.LogError("changer.parameters is null", this);
			}
			else
			{
				foreach (x05mapKairouGareki.ChangerParameter changerParameter in changer.parameters)
				{
					if (changerParameter == null)
					{
						global::Debug.LogError("parameter is null", this);
					}
					else if (mapFlagOnOff)
					{
						if (!changerParameter.textureGareki)
						{
							global::Debug.LogError("parameter.textureGareki is " + ((!object.ReferenceEquals(changerParameter.textureGareki, null)) ? "missing" : "null"), this);
						}
						// The texture is assigned even after its error is logged.
						changer.target.SetTexture(changerParameter.propertyName, changerParameter.textureGareki);
					}
					else
					{
						if (!changerParameter.textureNormal)
						{
							global::Debug.LogError("parameter.textureNormal is " + ((!object.ReferenceEquals(changerParameter.textureNormal, null)) ? "missing" : "null"), this);
						}
						changer.target.SetTexture(changerParameter.propertyName, changerParameter.textureNormal);
					}
				}
			}
		}
		// With the GameObject destroyed, this component runs its pass only once.
		UnityEngine.Object.Destroy(base.gameObject);
	}

	// Token: 0x04004472 RID: 17522
	public x05mapKairouGareki.Changer[] changeList;

	// Token: 0x0200092D RID: 2349
	[Serializable]
	public class Changer
	{
		// Token: 0x04003B60 RID: 15200
		public Material target;

		// Token: 0x04003B61 RID: 15201
		public x05mapKairouGareki.ChangerParameter[] parameters;
	}

	// Token: 0x0200092E RID: 2350
	[Serializable]
	public class ChangerParameter
	{
		// Token: 0x04003B62 RID: 15202
		public string propertyName;

		// Token: 0x04003B63 RID: 15203
		public Texture textureNormal;

		// Token: 0x04003B64 RID: 15204
		public Texture textureGareki;
	}
}
