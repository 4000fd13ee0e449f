// Tests of the message tables and boxes: the common message table loaded with the menu's message files,
// the language fall-back of the loaders, and the message window opened from the screens.
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class MessageTextTests
{
	// the common table is kept once set: clear it so the test's own load counts
	internal static void ClearCommonMsg()
	{
		typeof(MessageManager).GetField("commonMsgTable", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	// job: message tables (dq_title's init -> dq_menu.DQCommandLoad -> menu/common_message_1.bin -> MessageManager.SetCommonMsgBuff)
	[Fact]
	public void CommonMessages_LoadWithTheMenuAndAreReadByNumber()
	{
		lang_func.SetLanguageCode(eDQ_LANG_CODE.LANG_USA, false);
		ClearCommonMsg();

		try {
			dq_menu.DQCommandLoad(null, 0, 0, 0);

			Assert.Equal("Yes", MessageManager.GetCommonMsgBody(60400));
			Assert.Equal("Defend", MessageManager.GetCommonMsgBody(62104));			// the last line feed is cut
			Assert.Equal("Defend\n", MessageManager.GetCommonMsgBody(62104, false));
			Assert.Null(MessageManager.GetCommonMsgBody(1));
			Assert.Equal("You haven't enough tokens.", CasinoCommon.GetNotHaveEnoughCoinText());

			// a second table does not replace the first
			MessageManager.SetCommonMsgBuff(new byte[] { 0, 0, 4, 0 });
			Assert.Equal("No", MessageManager.GetCommonMsgBody(60401));
		}
		finally {
			ClearCommonMsg();
		}
	}

	// a language with no file of its own reads the English one; a file missing in both fails; a language
	// the game has no text for is set as English
	[Fact]
	public void LoadFile2_Lang_FallsBackToEnglishAndFailsWhenBothAreMissing()
	{
		lang_func.SetLanguageCode(eDQ_LANG_CODE.LANG_FRA, false);
		try {
			Assert.Equal(eDQ_LANG_CODE.LANG_FRA, lang_func.GetLanguageCode());
			FileBytePtr data = (FileBytePtr)BytePtr.Null;
			Assert.True(lang_func.LoadFile2_Lang("menu/common_message.bin", ref data, out int size));
			Assert.Equal(60400, MessageManager.SetBuff(data.bytes)[0].num);

			FileBytePtr none = (FileBytePtr)BytePtr.Null;
			Assert.False(lang_func.LoadFile2_Lang("menu/no_such.bin", ref none));

			lang_func.SetLanguageCode(eDQ_LANG_CODE.LANG_NIPPON, false);
			Assert.Equal(eDQ_LANG_CODE.LANG_USA, lang_func.GetLanguageCode());
		}
		finally {
			lang_func.SetLanguageCode(eDQ_LANG_CODE.LANG_USA, false);
		}
	}

	// job: text helpers (App's Init hangs TextReplacer.ReplaceGaiji on UILabel.ReplaceFunc): a label's text
	// shows its accented letters and marks
	[Fact]
	public void Gaiji_ALabelShowsAccentedLettersOnceTheAppStarts()
	{
		EngineHost.Reset();
		var sys = new GameObject("AppSystemData");
		sys.AddComponent<AppSystemData>().systemPrefabs = new GameObject[0];
		var appObj = new GameObject("App");
		appObj.SetActive(false);
		new GameObject("AppCameraManager").transform.parent = appObj.transform;
		appObj.transform.GetChild(0).gameObject.AddComponent<AppCameraManager>();
		App app = appObj.AddComponent<App>();
		app.bootLoop = DQLOOP.TITLE;
		app.appSystemData = sys;
		appObj.SetActive(true);
		EngineHost.RunFrame(1f / 30f);
		try {
			var label = new GameObject("label").AddComponent<UILabel>();
			label.text = "Caf<'e> <~n>o<r_arrow><99>";
			Assert.Equal("Café ño→”", label.text);
		}
		finally {
			EngineHost.Reset();
		}
	}
}
