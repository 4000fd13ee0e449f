// A movie played by name (the title's attract movie, the staff roll's): loads it through
// MovieControl, starts it once it has loaded, and tells whether it still plays.
public class CMovie
{
	private MovieControl	mControl;
	private string			mName;
	private bool			mSound;
	private bool			mLoop;
	private bool			mLoaded;
	private bool			mStartReq;		// ロード後に再生する

	public void Init(string name, bool sound, bool loop)
	{
		mControl	= new MovieControl();
		mName		= name;
		mSound		= sound;
		mLoop		= loop;
		mLoaded		= mControl.Load(mName, mSound);
		mStartReq	= false;
	}

	public void Start()
	{
		if (mLoaded) {
			mControl.Play();
		} else {
			mStartReq = true;
		}
	}

	// 1:再生中（ロード中を含む） 0:終了
	public int Step()
	{
		if (mControl == null) {
			return 0;
		}
		if (!mLoaded) {
			mLoaded = mControl.LoadStep();
			if (mLoaded && mStartReq) {
				mStartReq = false;
				mControl.Play();
			}
			return 1;
		}
		if (mControl.IsFinished()) {
			if (!mLoop) {
				return 0;
			}
			mControl.Stop();
			mControl.Play();
		}
		return 1;
	}

	// 再生位置（秒） 未ロードは -1
	public double GetNowTime()
	{
		return mControl != null ? mControl.GetTime() : -1;
	}

	public void Pause()
	{
		if (mControl != null) {
			mControl.Pause();
		}
	}

	// a movie not loaded yet has nothing to show or hide (MovieControl hides it when it loads)
	public void Visible(bool visible)
	{
		if (mControl != null && mLoaded) {
			mControl.SetActiveDispOnly(visible);
		}
	}

	public void Dispose()
	{
		if (mControl != null) {
			mControl.UnLoad();
			mControl = null;
		}
		mLoaded = false;
		mStartReq = false;
	}
}
