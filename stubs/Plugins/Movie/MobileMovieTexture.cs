// Stand-in for the MMT movie plug-in: it draws nothing, and plays a movie for its length, read from the
// Ogg Theora file at Path (under StreamingAssets): the frame rate of its Theora header and the frame
// count of its last page's granule position. A movie with no readable file ends as soon as it plays.
using System.IO;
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

		bool m_playing;
		double m_length;

		public void Play()
		{
			PlayPosition = 0;
			m_length = ReadLength(System.IO.Path.Combine(Application.streamingAssetsPath, Path ?? ""));
			m_playing = true;
			Advance(0);
		}

		public void Stop()
		{
			PlayPosition = 0;
			m_playing = false;
		}

		void Update()
		{
			if (!Pause) Advance(Time.deltaTime);
		}

		void Advance(double sec)
		{
			if (!m_playing) return;
			PlayPosition = System.Math.Min(PlayPosition + sec, m_length);
			if (PlayPosition < m_length) return;
			m_playing = false;
			if (onFinished != null) onFinished(this);
		}

		// seconds: the last granule's frames (key frame number << shift, plus frames since) over the frame rate
		static double ReadLength(string file)
		{
			if (!File.Exists(file)) return 0;
			byte[] d = File.ReadAllBytes(file);
			int id = IndexOf(d, 0x80, "theora", 0);
			int last = -1;
			for (int p = IndexOf(d, (byte)'O', "ggS", 0); p >= 0; p = IndexOf(d, (byte)'O', "ggS", p + 1)) last = p;
			if (id < 0 || d.Length < id + 42 || last < 0 || d.Length < last + 14) return 0;
			long frn = Be(d, id + 22), frd = Be(d, id + 26);
			int shift = ((d[id + 40] & 0x03) << 3) | (d[id + 41] >> 5);
			long gp = System.BitConverter.ToInt64(d, last + 6);
			long frames = (gp >> shift) + (gp & ((1L << shift) - 1));
			return frn > 0 && gp > 0 ? frames * (double)frd / frn : 0;
		}

		static long Be(byte[] d, int i) { return ((long)d[i] << 24) | ((long)d[i + 1] << 16) | ((long)d[i + 2] << 8) | d[i + 3]; }

		static int IndexOf(byte[] d, byte first, string rest, int from)
		{
			for (int i = from; i + rest.Length < d.Length; i++) {
				if (d[i] != first) continue;
				int k = 0;
				while (k < rest.Length && d[i + 1 + k] == rest[k]) k++;
				if (k == rest.Length) return i;
			}
			return -1;
		}
	}
}
