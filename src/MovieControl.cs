/*
 * Loads and plays a movie with optional companion sound. Load records the name, and LoadStep is
 * then polled: it starts an async load of the movie prefab bundle and, when sound is enabled, a
 * background read of the audio file, and it returns false until both are ready. After that it
 * instantiates the prefab, sets the .ogv path and creates the sound. Play, Pause, ReStart and Stop
 * drive texture and sound together, and soundState EXIT turns sound handling off. While playing,
 * Culling hides the Map, Main and SkyRoot objects and switches the camera, and ReturnCulling
 * undoes this; isCulling pairs the two calls.
 */
using UnityEngine;

/// <summary>
/// ムービー再生クラス.
/// </summary>
public class MovieControl
{
    /// <summary>
    /// Non-null only between a successful LoadStep and UnLoad; the control methods return early
    /// while it is null.
    /// </summary>
    private MMT.MobileMovieTexture	m_movieTexture;
    private GameObject		        movie;
    private AssetAccessor	        accessor;
    private MOVIE_STATE		        state;
    private int						soundBankID;
    private FileBytePtr				soundFileByte         = FileBytePtr.Null;
    /// <summary>
    /// -1 means no sound has been created, matching CreateSound's failure value.
    /// </summary>
    private int						soundID               = -1;
    private float					vol;
    /// <summary>
    /// Sound lifecycle: READY allows the audio read to start, FOPEN means the read was started,
    /// STOP/PLAY follow sound creation, and EXIT disables every later sound call.
    /// </summary>
    private CSndStream.STATUS		soundState;
    private GameObject              cullingMain;
    private GameObject              cullingMap;
    private GameObject              cullingSkyRoot;
    private string                  movieName;

    /// <summary>
    /// True while scene objects are hidden, so Culling and ReturnCulling each act only once per
    /// pairing.
    /// </summary>
    private bool isCulling;

    private enum MOVIE_INFO
    {
        SCRIPT_NAME = 0,
        MOVIE_NAME = 1,
        AUDIO_NAME = 2,
        NUM = 3,
    }

    public enum MOVIE_STATE
    {
        NOT_LOADED = 0,
        LOADED,
        PLAYING,
        STOP,
        FINISHED,
    }

    /// <summary>
    /// 自身のAwakeと初期化.
    /// </summary>
    void Awake()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// ムービー終了検出.
    /// </summary>
    /// <param name="sender"> ムービー情報. </param>
    private void OnFinished(MMT.MobileMovieTexture sender)
    {
        // Registered as onFinished in LoadStep. Setting EXIT makes later Stop, Pause and ReStart
        // skip their sound calls, and the hidden scene objects are restored.
        state = MOVIE_STATE.FINISHED;
        soundState = CSndStream.STATUS.EXIT;
        DebugDefs.MovieLog("ムービー終了検出");

        ReturnCulling();
    }

    /// <summary>
    /// ムービーが終了しているかどうかを返す.
    /// </summary>
    /// <returns>ムービーが終了している場合は true.</returns>
    public bool IsFinished()
    {
        return state == MOVIE_STATE.FINISHED;
    }

    /// <summary>
    /// ロード中かどうか.
    /// </summary>
    public bool IsLoading()
    {
        // NOT_LOADED is the enum's zero value, so this is also true before any Load and after
        // UnLoad.
        return state == MOVIE_STATE.NOT_LOADED;
    }

    public MOVIE_STATE GetState()
    {
        return state;
    }

    /// <summary>
    /// 再生しているムービーの現在のフレームを取得する.
    /// ムービーが無い場合は -1 を返す.
    /// </summary>
    /// <returns>ムービーの現在のフレーム.</returns>
    public int GetFrame()
    {
        if (m_movieTexture == null)
        {
            return -1;
        }

        // 端末側のフレームレートで取得する
		return (int) (m_movieTexture.PlayPosition * Application.targetFrameRate);
    }

    /// <summary>
    /// 再生しているムービーの現在の再生時間を 秒数 で取得する.
    /// ムービーが無い場合は -1 を返す.
    /// </summary>
    /// <returns>ムービーの現在の再生時間 秒数.</returns>
    public double GetTime()
    {
        if (m_movieTexture == null)
        {
            return -1;
        }

        return m_movieTexture.PlayPosition;
    }

    /// <summary>
    /// ムービーの表示を切る.
    /// カリングする.
    /// </summary>
    public void SetActive(bool active)
    {
        //オブジェクトが無い場合は設定不可
        if (movie == null)
        {
            return;
        }

        movie.SetActive(active);
    }
    
    /// <summary>
    /// ムービーの見た目のみを切り替える.
    /// カリングせず、更新はし続ける
    /// </summary>
    public void SetActiveDispOnly(bool active)
    {
        // Only the MeshRenderer is toggled, so the movie object stays active and keeps updating.
        movie.GetComponent<MeshRenderer>().enabled = active;
    }

    private string GetMovieName(string scriptName)
    {
        string name = GetFileNameWithoutExtension(scriptName);
        // For example, "scripts/op01.txt" becomes "mv/op01.ogv".
        return "mv/" + name + ".ogv";
    }

    private string GetAudioName(string scriptName)
    {
        string name = GetFileNameWithoutExtension(scriptName);
        return "mv/" + name + ".android.akb.bytes";
    }

    private string GetFileNameWithoutExtension(string filePath)
    {
        char[] split = new char[] { '\\', '/' };
        // Splits on both separators, so "a\\b/c.d.txt" keeps "c.d.txt", and the last dot then
        // leaves "c.d".
        string[] temp = filePath.Split(split);
        string name = temp[temp.Length - 1];

        //拡張子を取り除く
        int pos = name.LastIndexOf('.');
        if (pos < 0) return name;
        return name.Substring(0, pos);
    }

    /// <summary>
    /// ムービーの再生する.
    /// </summary>
    public void Play()
    {
        //オブジェクトが無い場合は無視
        if (m_movieTexture == null)
        {
            return;
        }
        
        //見た目のみ表示
        SetActiveDispOnly(true);

        //カリング
        Culling();

        // The renderer is shown and the scene culled before playback starts, so the first frame
        // appears without the map behind it.
        state = MOVIE_STATE.PLAYING;
        m_movieTexture.Play();
        if (!DebugDefs.SoundBgmMeOff && !DebugDefs.SoundNotUsePlugin)
        {
            if (soundState != CSndStream.STATUS.EXIT)
            {
                soundState = CSndStream.STATUS.PLAY;
                // Volume is the per-movie volume from GetVolume scaled by the current BGM volume.
                SdSoundSystem.SdSoundSystem_SoundCtrl_SetVolume(soundID, vol * dq_sound.GetSoundVolumeBGM(), 0);
                SdSoundSystem.SdSoundSystem_SoundCtrl_Start(soundID, 0);
            }
        }
    }

    /// <summary>
    /// ムービーの再生を止める(初期に戻す).
    /// </summary>
    public void Stop()
    {
        //オブジェクトが無い場合は無視
        if (m_movieTexture == null)
        {
            return;
        }
        
        // Stop resets to the start and marks the sound FCLOSE, so Play can start it again only
        // while soundState is not EXIT.
        state = MOVIE_STATE.STOP;
        m_movieTexture.Stop();
        if (!DebugDefs.SoundBgmMeOff && !DebugDefs.SoundNotUsePlugin && soundState != CSndStream.STATUS.EXIT)
        {
            soundState = CSndStream.STATUS.FCLOSE;
            SdSoundSystem.SdSoundSystem_SoundCtrl_Stop(soundID, 0);
        }
        ReturnCulling();
    }

    /// <summary>
    /// ムービーの再生を一時停止する.
    /// </summary>
    public void Pause()
    {
        //オブジェクトが無い場合は無視
        if (m_movieTexture == null)
        {
            return;
        }
        
        // state stays PLAYING during a pause; IsPause reads the texture flag instead.
        // ReturnCulling shows the scene again until ReStart culls it.
        m_movieTexture.Pause = true;
        if (!DebugDefs.SoundBgmMeOff && !DebugDefs.SoundNotUsePlugin && soundState != CSndStream.STATUS.EXIT)
        {
            soundState = CSndStream.STATUS.STOP;
            SdSoundSystem.SdSoundSystem_SoundCtrl_SetPause(soundID, 1, 0);
        }
        ReturnCulling();
    }

    /// <summary>
    /// 一時停止したムービーを再生する. 
    /// </summary>
    public void ReStart()
    {
        //オブジェクトが無い場合は無視
        if (m_movieTexture == null)
        {
            return;
        }

        Culling();

        m_movieTexture.Pause = false;
        if (!DebugDefs.SoundBgmMeOff && !DebugDefs.SoundNotUsePlugin && soundState != CSndStream.STATUS.EXIT)
        {
            soundState = CSndStream.STATUS.PLAY;
            SdSoundSystem.SdSoundSystem_SoundCtrl_SetPause(soundID, 0, 0);
        }
    }

    /// <summary>
    /// ムービーが一時停止中かを判定する.
    /// </summary>
    public bool IsPause()
    {
        //読み込んでいなければ一時停止中ではない
        if (m_movieTexture == null)
        {
            return false;
        }
        return m_movieTexture.Pause;
    }

    /// <summary>
    /// ムービーを読み込む.
    /// </summary>
    /// <param name="moviefile"> 読み込むムービーファイル. </param>
    /// <param name="sound"> 音声を付けるかどうか. </param>
    public bool Load(string moviefile, bool sound)
    {
        movieName = moviefile;
        if (!sound)
        {
            // With sound off, EXIT makes LoadStep skip the audio file; with sound on, soundState
            // is left as it was.
            soundState = CSndStream.STATUS.EXIT;
        }
        return LoadStep();
    }

    /// <summary>
    /// Polled until it returns true. The first call starts the prefab load, and the audio read
    /// starts at most once because soundState leaves READY either way.
    /// </summary>
    public bool LoadStep()
    {
        if (movieName == null)
        {
            return false;
        }

        if (accessor == null)
        {
            accessor = App.assetManager.LoadDataAsync("mv/MoviePrefab.unity3d", false);
            state = MOVIE_STATE.NOT_LOADED;
        }

		if ( ( !DebugDefs.SoundBgmMeOff ) && ( !DebugDefs.SoundNotUsePlugin ) && ( soundState == CSndStream.STATUS.READY ) )
		{
            soundFileByte = new FileBytePtr();

            if (!file.LoadFileBG(GetAudioName(movieName), ref soundFileByte))
			{
				Debug.LogWarning("サウンドのロード開始に失敗しました。" + GetAudioName(movieName) );
				soundState = CSndStream.STATUS.EXIT;
			}
			else
			{
				// The address may still be null while the background read runs, which the audio
				// wait below checks for.
				soundFileByte = file.GetReadBGFile(GetAudioName(movieName)).adr;
				vol = GetVolume(movieName);
				soundState = CSndStream.STATUS.FOPEN;
			}
		}
        // Nothing is instantiated until the asset bundle has finished loading.
        if ( !accessor.isLoaded )
        {
            return false;
        }

		// 音声待ち
		if ( ( !DebugDefs.SoundBgmMeOff ) && ( soundState == CSndStream.STATUS.FOPEN ) && ( soundFileByte.isNull ) )
		{
			return false;	// 音声待ち
		}
        //Movieプレハブをインスタンス化する
        Object moviePrefab = accessor.getMainObject;
        movie = Object.Instantiate(moviePrefab) as GameObject;

        //ムービーテクスチャをセットする
        m_movieTexture = movie.GetComponent<MMT.MobileMovieTexture>();
        m_movieTexture.Path = GetMovieName(movieName);

        //ムービーが対応している比率にスケールを補正する
        AdjustMovieSise();

        //実在チェック
        string path;
        file.GetDevFullPath(m_movieTexture.Path, out path);
        if( false == PathManager.IsExist(path) )
        {
            // When the file is missing, the path falls back to the default movie name and loading
            // still succeeds.
            Debug.LogWarning("ムービーファイルが見つかりません：" + path + "  仮でデフォルトムービーを設定");

            m_movieTexture.Path = GetMovieName("TOPO.ogv");

            //イベントを設定
            m_movieTexture.onFinished += OnFinished;
            state = MOVIE_STATE.LOADED;
        }
        else
        {
            //イベントを設定
            m_movieTexture.onFinished += OnFinished;
            state = MOVIE_STATE.LOADED;
        }

		// ムービーサウンドのサウンド作成
		if ( ( !DebugDefs.SoundBgmMeOff ) && ( !DebugDefs.SoundNotUsePlugin ) && ( soundState == CSndStream.STATUS.FOPEN ) )
		{
			// On failure (-1), sound is disabled via EXIT; on success it waits in STOP until Play.
			soundID = dq_sound.soundSystem.CreateSound( soundFileByte.bytes, out soundBankID );
			if ( soundID == -1 )
			{
				soundState = CSndStream.STATUS.EXIT;
			}
			else
			{
				soundState = CSndStream.STATUS.STOP;
			}
		}

        //表示はしない
        SetActiveDispOnly(false);

        return true;
    }

    /// <summary>
    /// ムービーを開放する.
    /// </summary>
    public void UnLoad()
    {
        if(!DebugDefs.SoundBgmMeOff && !DebugDefs.SoundNotUsePlugin)
        {
            dq_sound.soundSystem.ClearBank(soundBankID);
            soundBankID = 0;
            soundID = -1;
            // Resetting to READY lets the next Load read and create sound again.
            soundState = CSndStream.STATUS.READY;
        }
        AssetAccessor.Dispose(ref accessor);
        Object.Destroy(movie);

        m_movieTexture = null;
        accessor = null;
        state = MOVIE_STATE.NOT_LOADED;

        // Restores the scene in case the movie was unloaded while playing.
        ReturnCulling();
    }

    //カリング情報を保存しておく
    private void Culling()
    {
        //二重処理になる場合はしない
        if (isCulling == true)
        {
            return;
        }

        //カメラの設定
        App.cameraManager.SettingForMovie(true);

        // GameObject.Find returns only active objects, so anything already inactive is not
        // recorded and is not reactivated later.
        cullingMap = GameObject.Find("Map");
        if (cullingMap != null)
        {
            cullingMap.SetActive(false);
        }
        
        cullingMain = GameObject.Find("Main");
        if (cullingMain != null)
        {
            cullingMain.SetActive(false);
        }

        cullingSkyRoot = GameObject.Find("SkyRoot");
        if (cullingSkyRoot != null)
        {
            cullingSkyRoot.SetActive(false);
        }

        isCulling = true;
    }
    
    private void ReturnCulling()
    {
        //カリングしていなければ処理不要
        if (isCulling == false)
        {
            return;
        }

        //カメラの設定
        App.cameraManager.SettingForMovie(false);
        
        if (cullingMap != null)
        {
            cullingMap.SetActive(true);
        }
        
        if (cullingMain != null)
        {
            cullingMain.SetActive(true);
        }

        if (cullingSkyRoot != null)
        {
            cullingSkyRoot.SetActive(true);
        }

        isCulling = false;
    }

    private float GetVolume(string fileName)
    {
        // 動画のサウンドはここでしか取得できないため、ボリュームを保持しておく。
        var info = dq_sound.GetMovieSoundInfo(fileName);
        // Falls back to 0.5 when no sound info exists for the movie.
        return info != null ? info.vol : 0.5f;
    }

    /// <summary>
    /// ムービーが入っていた範囲にスケール調整
    /// カメラより大きい場合にはみ出にくいようにする
    /// </summary>
    void AdjustMovieSise()
    {
        // Narrows the quad in x and z only when the height/width ratio exceeds 1.5, capped at
        // 1.775. For example, a ratio of 1.65 divides the scale by 1.1, and 2.0 is capped so it
        // divides by about 1.183.
        float baseValue = 1.5f;
        float wHRate = ConstDef.GetScreenHeight() / ConstDef.GetScreenWidth();
        float maxRate = 1.775f;

        if (wHRate > baseValue)
        {
            if (wHRate > maxRate)
            {
                wHRate = maxRate;
            }

            float rate = wHRate / baseValue;
            Vector3 scale = movie.transform.localScale;
            scale.x /= rate;
            scale.z /= rate;
            movie.transform.localScale = scale;
        }
    }
}
