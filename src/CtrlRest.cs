/// <summary>
/// Runs one inn stay as a step machine: each Update call keeps running state handlers until one
/// returns false, and returns true only in the call that reaches Term. Init must be called first.
/// Start polls MessageBox with message 10020 until it returns true, then deducts the inn charge
/// from money and begins BGM and brightness fade-outs. FadeOut waits on those fades. Recover, End
/// and Term then chain within one call: the party is healed, the clock set to 7 for Stay, 20
/// otherwise, or 12 where IsYamiWorld holds, and BGM suited to the new time streamed.
/// CanOpenQuitDialog is true only during Start.
/// </summary>
public class CtrlRest
{
	private enum eRestStatus
	{
		Init,
		Start,
		FadeOut,
		Event,
		Recover,
		End,
		Term
	}

	private const float TIME_MORNING = 7f;

	private const float TIME_NIGHT = 20f;

	private const float TIME_NOON = 12f;

	private int innId;

	private eRestStatus restStatus;

	private eInnMode innMode;

	private dqCScene pScene;

	private int innMoneyAll;

	private int[] mMsgNo;

	public void Init(eInnMode imode, int inn_money)
	{
		pScene = dq_main.GetActiveScene();
		innMode = imode;
		innMoneyAll = inn_money;
		restStatus = eRestStatus.Init;
	}

	public bool Update()
	{
		bool result = true;
		bool result2 = false;
		while (result)
		{
			switch (restStatus)
			{
			case eRestStatus.Init:
				result = RestStatusInit();
				break;
			case eRestStatus.Start:
				result = RestStatusStart();
				break;
			case eRestStatus.FadeOut:
				result = RestStatusFadeOut();
				break;
			case eRestStatus.Recover:
				result = RestStatusRecover();
				break;
			case eRestStatus.End:
				result = RestStatusEnd();
				break;
			case eRestStatus.Term:
				RestStatusTerm();
				result = false;
				result2 = true;
				break;
			}
		}
		return result2;
	}

	public bool CanOpenQuitDialog()
	{
		if (restStatus == eRestStatus.Start)
		{
			return true;
		}
		return false;
	}

	private bool RestStatusInit()
	{
		mMsgNo = new int[1];
		mMsgNo[0] = 10020;
		restStatus = eRestStatus.Start;
		return true;
	}

	private bool RestStatusStart()
	{
		if (MessageWindowUtility.MessageBox(mMsgNo))
		{
			dq_main.SaveData.UserData.Money -= innMoneyAll;
			pScene.FadeOutBGM(18);
			FadeBrightness.Start(1f, 0f, 0.5f, false);
			restStatus = eRestStatus.FadeOut;
		}
		return false;
	}

	private bool RestStatusFadeOut()
	{
		FadeBrightness.Update();
		if (!FadeBrightness.IsFading())
		{
			dq_menu.GetCmdEnvInfo().GetScene().FadeOut(1, 0f, 0f, 0f, true);
			restStatus = eRestStatus.Recover;
		}
		return false;
	}

	private bool RestStatusRecover()
	{
		pScene.GetActiveBgmStatus(dq_menu.save_bgm_state);
		pScene.StopBGM();
		pScene.StopEnvBGM();
		for (int i = 64; i < 96; i++)
		{
			pScene.ResetActive(SCNID.CHARA, i);
		}
		user_param.HealPartyAllParamAll(8);
		pScene.SetTime(innMode == eInnMode.Stay ? 7f : 20f);
		if (dq_mapinfo.IsYamiWorld(dq_mapjump.GetNowMapNo()))
		{
			pScene.SetTime(12f);
		}
		dq_menu.GetCmdArgInfo().endact = DQ_CMDENDACT.DQ_CMDENDACT_INN;
		dq_menu.GetCmdArgInfo().endvol[0] = ((innMode == eInnMode.Stay) ? 0 : 1);
		FadeBrightness.Start(0f, 1f, 0.001f, false);
		FadeBrightness.Update();
		int nowMapNo = pScene.GetNowMapNo();
		bool setVol = dq_sound.CheckBGMVolTimeFade(nowMapNo);
		pScene.AutoChangeBGMVol(setVol);
		pScene.AutoChangeBGMVol_Min(dq_sound.CheckBGMVolTimeFadeMin(nowMapNo));
		bool flag = false;
		float num = pScene.GetTime();
		int num2 = pScene.GetBgmNoTrue();
		int num3 = num2;
		CScenario scenario = dq_main.SaveData.Scenario;
		if (dq_mapinfo.SearchMapNo("c03i01") == dq_mapjump.GetNowMapNo() && 10 <= scenario.GetChapter(10) && scenario.GetProgress() < 17)
		{
			if (18f <= num || num <= 6f)
			{
				num3 = 11;
			}
			else
			{
				num3 = 20;
			}
		}
		else
		{
			int outIndex = 0;
			if (dq_sound.CheckBgmNoTime(num2) || dq_sound.ConvBgmNoMap(nowMapNo, num, ref outIndex))
			{
				int mapSndDataID = dq_mapinfo.GetMapSndDataID(nowMapNo);
				int defBgmNo = pScene.GetDefBgmNo(mapSndDataID);
				if (!dq_sound.ConvBgmNoMap(nowMapNo, num, ref num3))
				{
					num3 = dq_sound.ConvBgmNoTimeBand(defBgmNo, num);
				}
			}
			num3 = dq_sound.ConvertIntroBGM(num3, INTRO_CHK.INTRO_CHK_ON);
		}
		if (num3 != num2)
		{
			if (pScene.LoadBGMPackTrue(num3, BytePtr.Null))
			{
				pScene.SyncStreamBGM(eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
			}
			dq_menu.save_bgm_state.NowBgmNo = num3;
			dq_menu.save_bgm_state.NowBgmNo_True = num3;
			flag = true;
		}
		if (!flag)
		{
			pScene.SetActiveBgmStatus(dq_menu.save_bgm_state);
			pScene.CloseStreamBGM(eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
			pScene.OpenStreamBGMByBGM_INFO();
			pScene.SyncStreamBGM(eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
		}
		restStatus = eRestStatus.End;
		return true;
	}

	private bool RestStatusEnd()
	{
		restStatus = eRestStatus.Term;
		return true;
	}

	private bool RestStatusTerm()
	{
		return false;
	}

	public void Term()
	{
	}
}
