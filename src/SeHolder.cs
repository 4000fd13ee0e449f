/*
 * Plays sound effects from a scene object. Start replaces each assigned AudioSource with a copy
 * parented under this object and then registers the holder with SePlayer under holderId. OnDestroy
 * removes that registration, and GetSe looks up a source by the integer value of an SeId.
 */
using UnityEngine;

/// <summary>
/// シーンに置いて効果音鳴らすやつです。
/// </summary>
[AddComponentMenu("touch/Sound/SeHolder")]
public class SeHolder : MonoBehaviour {

	//===================================
	//	public member
	//===================================
	public	SePlayer.HolderId		holderId;
	public	AudioSource[]			audioSources;
	
	//===================================
	//	private func
	//===================================
	void Start()
	{
		for ( int i = 0; i < audioSources.Length; ++ i )
		{
			if ( audioSources[i] != null ){
				audioSources[i] = (AudioSource)GameObject.Instantiate( audioSources[i] );
				audioSources[i].transform.parent = this.transform;
			}
		}

		// メモします
		if ( SePlayer.SetSeHolder( holderId, this ) )
		{
		}
	}
	


	void OnDestroy()
	{
		// メモから消します
		if ( SePlayer.RemoveSeHolder( holderId, this ) )
		{
		}
	}
	
	public AudioSource GetSe( SePlayer.SeId id )
	{
		int i = (int)id;
		
		// An id outside the array, or a slot that was left null, returns null.
		if ( ( 0 <= i ) && ( i < this.audioSources.Length ) )
		{
			return this.audioSources[i];
		}
		
		return null;
	}
}
