// The staff roll's contents, read from staffroll/staffroll.txt: the pages that fade in and out
// (title, job, staff, wait after), then the pages that scroll (job, staff, wait before), and the
// fade timings.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class StaffRollData
{
	public class FadeData
	{
		public string	title;
		public string	job;
		public string	staff;
		public float	waitTime;		// フェードアウト後の待ち時間
	}

	public class ScrollData
	{
		public string	job;
		public string	staff;
		public double	waitTime;		// スクロール前の待ち時間
	}

	private const string FILE_NAME = "staffroll/staffroll.txt";

	private List<FadeData>		fadeList = new List<FadeData>();
	private List<ScrollData>	scrollList = new List<ScrollData>();

	public bool IsCreate { get; private set; }
	public float FadingTime { get; private set; }		// フェードにかける時間
	public float FadeWaitTime { get; private set; }		// フェードイン後の表示時間

	public int FadeDataNum {
		get { return fadeList.Count; }
	}

	public int ScrollDataNum {
		get { return scrollList.Count; }
	}

	// 1行1項目、タブ区切り（スタッフ名の "/" は改行）
	public void Create()
	{
		// Clearing first lets Create run again without doubling the pages.
		fadeList.Clear();
		scrollList.Clear();
		foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, FILE_NAME))) {
			// A line whose first column is none of the four keys is skipped, blank lines included.
			// A known key with too few columns throws IndexOutOfRangeException, and IsCreate then
			// stays as it was.
			string[] col = line.Split('\t');
			switch (col[0]) {
			case "FADING":
				// InvariantCulture makes "1.5" parse the same way under every device locale.
				FadingTime = float.Parse(col[1], System.Globalization.CultureInfo.InvariantCulture);
				break;
			case "FADEWAIT":
				FadeWaitTime = float.Parse(col[1], System.Globalization.CultureInfo.InvariantCulture);
				break;
			case "FADE":
				FadeData fade = new FadeData();
				fade.waitTime = float.Parse(col[1], System.Globalization.CultureInfo.InvariantCulture);
				fade.title = col[2];
				fade.job = col[3];
				// For example, "FADE\t3\tTitle\tJob\tA/B" gives waitTime 3 and staff "A\nB".
				fade.staff = col[4].Replace('/', '\n');
				fadeList.Add(fade);
				break;
			case "SCROLL":
				ScrollData scroll = new ScrollData();
				scroll.waitTime = double.Parse(col[1], System.Globalization.CultureInfo.InvariantCulture);
				scroll.job = col[2];
				scroll.staff = col[3].Replace('/', '\n');
				scrollList.Add(scroll);
				break;
			}
		}
		// This is set only after every line is read, so the flag means both lists and both timings
		// are filled.
		IsCreate = true;
	}

	public FadeData GetFadeData(int index)
	{
		// The index is not checked; the valid range is 0 to FadeDataNum - 1.
		return fadeList[index];
	}

	public ScrollData GetScrollData(int index)
	{
		return scrollList[index];
	}
}
