// Stand-in for the MMT movie plug-in: it plays nothing, and reports the movie finished as soon as
// it is played so that callers move on.
using UnityEngine;

namespace MMT
{
	public class MobileMovieTexture : MonoBehaviour
	{
		public delegate void OnFinished(MobileMovieTexture sender);

		public event OnFinished onFinished;
		public string Path;
		public bool Pause;

		public double PlayPosition { get; private set; }

		public void Play()
		{
			PlayPosition = 0;
			if (onFinished != null) onFinished(this);
		}

		public void Stop()
		{
			PlayPosition = 0;
		}
	}
}
