/*
 * Drives a virtual pad's center button. Awake caches its three sprites from PrefabChildTag and its
 * BoxCollider, and SetCenterButtonAnime switches which sprites are active for each AnimeState.
 * NGUI press and click events go to the configured ButtonInvokeInf entries. Visible toggles sprite
 * rendering and the collider together, while VisibleAtSelector dims the sprites to half alpha
 * instead. Awake hides the button, and Start sets LightOut and then turns IsCreateWindow true.
 */
using UnityEngine;

#pragma warning disable 169

[ExecuteInEditMode]
public class  VirtualPadCenterButton : MonoBehaviour
{
	/// <summary>
	/// In SetCenterButtonAnime, Light and LightOut activate the same sprites, and None changes no
	/// objects.
	/// </summary>
	public enum AnimeState
	{
		None,		// 白いだけ 光をoff
		LightOut,		// 白いだけ 光をoff
		Light,		// 下から回りながら消えていく
		Flashing	// キラキラ登っていく Anime終わったらPlay(onceを前提としているので注意) 
	};

	private UnityEngine.GameObject[] centerObj;
	
	private enum ListIndex
	{
		NormalSpr=0,
		BaseSpr,
		LightSpr,
		
		SprNum,

		/// <summary>
		/// LightTween shares value 0 with NormalSpr and comes after SprNum, so it is not counted
		/// among the three sprite slots.
		/// </summary>
		LightTween=0
	};
	
	PrefabChildTag		prefabChildTag;
	
	BoxCollider btnCollider;
	
	UISprite[] renderers;

	/// <summary>
	/// Last state applied, so that repeated calls with the same state do nothing.
	/// </summary>
	AnimeState lastState;
	
	public ButtonInvokeInf pressTrueInf;
	
	public ButtonInvokeInf pressFalseInf;
	
	public ButtonInvokeInf clickInf;

	public bool IsCreateWindow { get; protected set; }

	void OnDestroy()
	{
	}

	// Use this for initialization
	void Awake()
	{
		// Stays false until Start has applied the first sprite state.
		IsCreateWindow = false;
		// 複雑にならないように個数固定しておく
		prefabChildTag = GetComponent<PrefabChildTag>();
		if( prefabChildTag != null ) {
			// Sized by SprNum, which is 3: one slot each for the normal, base and light sprites,
			// taken in that order from spriteList.
			centerObj = new UnityEngine.GameObject[(int)ListIndex.SprNum];
	
			// リストから取得
			for( int i=0; i<centerObj.Length; ++i ){
				centerObj[i] = prefabChildTag.spriteList[i].gameObject;
			}
		}
	
		renderers = new UISprite[(int)ListIndex.SprNum];
		for( int i=0; i<(int)ListIndex.SprNum; ++i ){
			renderers[i]=prefabChildTag.spriteList[i];
		}
		btnCollider=GetComponent<BoxCollider>();
		// Visible needs renderers and btnCollider, so it runs after both are filled; the button
		// starts hidden with its collider off.
		Visible( false );

		// Starting from None makes Start's LightOut call count as a change, so its sprite settings
		// are applied.
		lastState=AnimeState.None;
	}

	void Start()
	{
		SetCenterButtonAnime(AnimeState.LightOut);
		IsCreateWindow = true;
	}
	
	// 更新
	public void	SetCenterButtonAnime( AnimeState state )
	{
		// Flashing turns off the normal sprite and turns on base and light; Light and LightOut
		// show only the normal sprite.
		if( lastState != state ) {
			if( state == AnimeState.Light ){
				centerObj[(int)ListIndex.NormalSpr].SetActive(true);
				centerObj[(int)ListIndex.BaseSpr].SetActive(false);
				centerObj[(int)ListIndex.LightSpr].SetActive(false);

			}else if( state == AnimeState.Flashing ){
				centerObj[(int)ListIndex.NormalSpr].SetActive(false);
				centerObj[(int)ListIndex.BaseSpr].SetActive(true);
				centerObj[(int)ListIndex.LightSpr].SetActive(true);
			}else if( state == AnimeState.LightOut ){
				centerObj[(int)ListIndex.NormalSpr].SetActive(true);
				centerObj[(int)ListIndex.BaseSpr].SetActive(false);
				centerObj[(int)ListIndex.LightSpr].SetActive(false);
			}
			// The state is recorded even for None, which touches no sprites.
			lastState=state;
		}

	}
	
	// 初期化
	public void	InitCenterAnim()
	{
		if( centerObj != null ) {
			for( int i=0; i<centerObj.Length; ++i ){
				if( centerObj[i] != null ){
					UIImageButton imageButton = GetComponent<UIImageButton>();
					if (imageButton != null) {
						imageButton.SetNormalSprite();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Turns the sprites and the collider on or off together, so a hidden button also takes no
	/// touches.
	/// </summary>
	public void Visible( bool visible )
	{
		foreach( UISprite renderer in renderers ){
			renderer.enabled=visible;
		}
		btnCollider.enabled=visible;
	}
	
	/// <summary>
	/// Keeps the sprites drawn but sets their alpha to 1 or 0.5, and disables the collider when
	/// they are dimmed.
	/// </summary>
	public void VisibleAtSelector( bool visible )
	{
		foreach( UISprite renderer in renderers ){
			Color c=renderer.color;
			c.a=( visible ? 1.0f : 0.5f );
			renderer.color=c;
		}
		btnCollider.enabled=visible;
	}
	
    /// <summary>
    /// Called by NGUI with true on touch down and false on release; each case plays its own
    /// ButtonInvokeInf.
    /// </summary>
    void OnPress(bool isPressed)
	{
    	if (isPressed) {
			UIButtonInvoke.PlayButtonInvokeInf(this.pressTrueInf);
    	} else {
			UIButtonInvoke.PlayButtonInvokeInf(this.pressFalseInf);
    	}
    }
	
    void OnClick()
	{
			UIButtonInvoke.PlayButtonInvokeInf(this.clickInf);
    }
	
	public void SetCollider( Vector3 center, Vector3 size )
	{
		btnCollider.center=center;
		btnCollider.size=size;
	}
	
	public BoxCollider GetCollider()
	{
		return btnCollider;	
	}
}
