/// <summary>
/// Window that holds one named animation clip, which AnimPlayer exposes to callers. Init runs after
/// the base Init. It gives the player the Animation component of the first prefab child and the
/// ANIM_NAME table, then leaves the window inactive. Dispose clears the player and calls the base
/// Dispose only when UIDebug.IsMeasuresMemoryLeak is set.
/// </summary>
public class AlchemyPotEffectRapSteam : AlchemyWindowBase
{
	public enum AnimId
	{
		Rap = 0,
		Num,
	}
	/// <summary>
	/// Indexed by AnimId, so the entry count must match AnimId.Num.
	/// </summary>
	private string[] ANIM_NAME = 
	{
	    "コトコト",
	    
	    // NUM MUST BE LAST
	};
	
	private AlchemyPotAnimationPlayer animPlayer = new AlchemyPotAnimationPlayer();
	
	public AlchemyPotAnimationPlayer AnimPlayer
	{
	    get{ return animPlayer;}
	}
	
	protected override void PreCreate()
	{
	    base.PreCreate();
	    IgnoreRootTrs = false;
	}
	
	public override void Init()
	{
		base.Init();
	    animPlayer.Anim			= windowPrefabTag.prefabChildList[0].GetComponent<UnityEngine.Animation>();
	    animPlayer.AnimationName= ANIM_NAME;
	    this.SetActivity(false);
	}
	
	public override void Dispose()
	{
	    // Without the flag, neither the player reference is cleared nor the base Dispose called.
	    if(UIDebug.IsMeasuresMemoryLeak)
	    {
	    	animPlayer = null;
	        base.Dispose();
	    }
	}//public override void Dispose()
}//public class AlchemyPotEffectRapSteam :AlchemyWindowBase
