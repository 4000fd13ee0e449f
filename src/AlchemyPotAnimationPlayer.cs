// Plays the alchemy pot's animations by id: the ids index the clip names.
using UnityEngine;

public class AlchemyPotAnimationPlayer
{
	public Animation	Anim;
	public string[]		AnimationName;
}
