using UnityEngine;

// Calls its repeat object every frame until that object destroys the Repeater (e.g. a treasure chest
// placed once the ground under it has loaded).
public class Repeater : MonoBehaviour
{
	public interface RepeatInterface
	{
		void Repeat(Repeater repeater);
	}

	public RepeatInterface repeatObject;

	void Update()
	{
		if (repeatObject != null)
			repeatObject.Repeat(this);
	}
}
