/*
 * Plays an animation clip when a radio-button transition starts. PlayTransition calls Play(true),
 * which finds the Animation in the children if no target is set, starts the clip through
 * ActiveAnimation with the configured direction and enable/disable conditions, optionally resets
 * it, and registers the finish callback name.
 */
using UnityEngine;


public class UIRadioButtonPlayAnimation : RadioButtonTransitionObject
{
	public	Animation					target;
	public	string						clipName;
	public	AnimationOrTween.Direction	playDirection	= AnimationOrTween.Direction.Forward;
	public bool							resetOnPlay;
	public AnimationOrTween.EnableCondition ifDisabledOnPlay;
	public AnimationOrTween.DisableCondition disableWhenFinished;
	public string						callWhenFinished;	// 終了時に呼ばれるメソッド名

	//======================================================================
	//	private func
	//======================================================================
	void Play( bool forward )
	{
		if( target == null )
		{
			// The lookup is cached in target, so later plays skip the search.
			target = this.GetComponentInChildren<Animation>();
		}

		if ( target != null )
		{
			// Negating the direction's integer value gives the opposite direction; for example,
			// Forward (1) becomes Reverse (-1). This reversed value is used only when forward is
			// false.
			int dir = (int)this.playDirection * -1;
			AnimationOrTween.Direction direction = forward ? playDirection : (AnimationOrTween.Direction)dir;

			var anime = ActiveAnimation.Play( target, clipName, direction, ifDisabledOnPlay, disableWhenFinished );

			if ( resetOnPlay && anime != null )
			{
				// アニメーションをリセットします
				anime.Reset();
			}

			// The callback name is set only when ActiveAnimation returned an instance.
			if ( anime != null)
			{	
				// 終了時に呼ばれるメソッド名を登録します
				anime.callWhenFinished = callWhenFinished;
			}
		}

	}

	//----------------------------------------------------------------------
	//	遷移が始まった時に呼ばれる
	//----------------------------------------------------------------------
	public override void PlayTransition()
	{
		this.Play( true );
	}


}
