// The start: a stand-in for the host's part of the scenes. It makes what the first scene holds
// (the download and licence check, iDownloadUI with its window), and when the game loads
// "DQTitle" what that scene holds (App with its bootLoop, main with its debug start fields, an
// AppSystemData, the camera manager under App), adding the components by their class names as a
// scene names its scripts; then runs the engine's player loop frame by frame until
// Application.Quit or the frame limit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Program
{
	const string Usage =
		"usage: Player [--boot TITLE|MAIN|DBG_MENU] [--frames N] [--map NAME] [--old-map NAME]\n" +
		"              [--progress N] [--chapter CH,CNT] [--counter ID,CNT] [--autosave SEC]\n" +
		"              [--tap FRAME:X,Y] [--key FRAME:KEYCODE[:FRAMES]] [--quit-at FRAME]\n" +
		"              [--debug-pick FRAME:TITLE|MAIN]";

	static Assembly game;

	static int Main(string[] args)
	{
		string boot = "TITLE";
		int frames = 600, quitAt = -1, pickAt = -1;
		string pick = null;
		var mainFields = new Dictionary<string, object>();
		var taps = new List<(int frame, Vector3 pos)>();
		var keys = new List<(int frame, KeyCode key, int len)>();
		try {
			for (int i = 0; i < args.Length; i++) {
				string a = args[i], v = i + 1 < args.Length ? args[i + 1] : null;
				switch (a) {
				case "--boot": boot = v.ToUpperInvariant(); i++; break;
				case "--frames": frames = int.Parse(v); i++; break;
				case "--quit-at": quitAt = int.Parse(v); i++; break;
				case "--debug-pick": { var p = v.Split(':'); pickAt = int.Parse(p[0]); pick = p[1].ToUpperInvariant(); i++; break; }
				case "--map": mainFields["dbgStartMap"] = v; i++; break;
				case "--old-map": mainFields["dbgOldMap"] = v; i++; break;
				case "--progress": mainFields["dbgProgress"] = int.Parse(v); i++; break;
				case "--autosave": mainFields["dbgAutoSaveTime"] = int.Parse(v); i++; break;
				case "--chapter": { var p = v.Split(','); mainFields["dbgChapterCh"] = int.Parse(p[0]); mainFields["dbgChapterCnt"] = int.Parse(p[1]); i++; break; }
				case "--counter": { var p = v.Split(','); mainFields["dbgMapCounterID"] = int.Parse(p[0]); mainFields["dbgMapCounterCnt"] = int.Parse(p[1]); i++; break; }
				case "--tap": { var p = v.Split(':'); var xy = p[1].Split(','); taps.Add((int.Parse(p[0]), new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0))); i++; break; }
				case "--key": { var p = v.Split(':'); keys.Add((int.Parse(p[0]), (KeyCode)Enum.Parse(typeof(KeyCode), p[1], true), p.Length > 2 ? int.Parse(p[2]) : 1)); i++; break; }
				case "-h": case "--help": Console.WriteLine(Usage); return 0;
				default: Console.Error.WriteLine(Usage); return 2;
				}
			}
		} catch (Exception e) when (e is FormatException || e is NullReferenceException || e is IndexOutOfRangeException || e is ArgumentException) {
			Console.Error.WriteLine(Usage);
			return 2;
		}

		game = Assembly.Load("Game");
		// the device: the user lets the game write its storage, so the first scene goes on to the licence check
		EngineHost.SetJavaAnswer("IsPermissionGrantedWriteExternalStorage", true);
		var download = BuildDownloadScene();
		if (download == null) return 1;

		Console.WriteLine($"[player] first scene: the download and licence check, up to {frames} frames");
		string lastLoop = null, lastText = null;
		bool title = false;
		for (int f = 0; f < frames && !EngineHost.QuitRequested; f++) {
			foreach (var t in taps) {
				if (t.frame == f) EngineHost.SetMouseButton(0, true, t.pos);
				if (t.frame + 1 == f) EngineHost.SetMouseButton(0, false, t.pos);
			}
			foreach (var k in keys) {
				if (k.frame == f) EngineHost.SetKey(k.key, true);
				if (k.frame + k.len == f) EngineHost.SetKey(k.key, false);
			}
			if (f == quitAt && title) CallStatic("App", "Quit");
			// the debug menu's pick (the debug scene's part): the next loop, and the menu's loop ends
			if (f == pickAt && title && CallStatic("mloop", "GetNowLoopNo")?.ToString() == "DBG_MENU") DebugPick(pick, mainFields);
			try {
				EngineHost.RunFrame(1.0f / 30.0f);
			} catch (Exception e) {
				Console.WriteLine($"[player] frame {f}: {e}");
				return 1;
			}
			string text = DownloadText(download);
			if (text != lastText && !string.IsNullOrEmpty(text)) Console.WriteLine($"[player] frame {f}: download window: {text.Replace("\n", " ")}");
			lastText = text;
			if (!title && Application.loadedLevelName == "DQTitle") {
				// the game loads the title scene: what it holds
				if (!BuildTitleScene(boot, mainFields)) return 1;
				title = true;
				LoopLog.Wrap(game.GetType("mloop"));
				Console.WriteLine($"[player] frame {f}: scene DQTitle, boot loop {boot}");
				continue;
			}
			if (!title) continue;
			string loop = CallStatic("mloop", "GetNowLoopNo")?.ToString();
			if (loop != lastLoop) {
				Console.WriteLine($"[player] frame {f}: loop {lastLoop ?? "-"} -> {loop}");
				lastLoop = loop;
			}
			foreach (var line in LoopLog.Lines) Console.WriteLine($"[player] frame {f}: {line}");
			LoopLog.Lines.Clear();
		}
		if (!title) Console.WriteLine("[player] the licence check was not passed: the title scene was not loaded");
		Console.WriteLine(EngineHost.QuitRequested ? $"[player] quit at frame {EngineHost.FrameCount}" : $"[player] frame limit reached ({frames})");
		return 0;
	}

	// The first scene's objects: iDownloadUI with its window, and the window's prefab as it holds
	// its parts (the common window: message and button labels, a tween a window type, the buttons,
	// the progress bar), and the fonts that the download UI looks up for its languages.
	static Component BuildDownloadScene()
	{
		foreach (var name in new[] { "FontX32_KAN_Font", "FontX32_HAN_Font", "FontX32_KOR_Font" }) new GameObject(name).AddComponent<UIFont>();
		var assets = new GameObject("assets");	// a prefab is an asset: it does not run
		assets.SetActive(false);
		var prefab = new GameObject("DownloadWindow_prefab");
		prefab.transform.parent = assets.transform;
		var common = Part(prefab, "CommonWindow", "PrefabChildTag");
		var labels = new UILabel[8];
		for (int i = 0; i < labels.Length; i++) labels[i] = Part(common.gameObject, "Label" + i, typeof(UILabel)) as UILabel;
		var types = new UITweener[4];
		for (int i = 0; i < types.Length; i++) types[i] = WindowTween(common.gameObject, "Type" + i);
		var buttons = Array.CreateInstance(game.GetType("UIButtonInvoke"), 6);
		for (int i = 0; i < buttons.Length; i++) {
			var b = Part(common.gameObject, "Button" + i, "UIButtonInvoke");
			b.gameObject.AddComponent<BoxCollider>().size = new Vector3(80f, 40f, 1f);
			b.transform.localPosition = new Vector3(-250f + 100f * i, -150f, 0f);	// a row: OK, Yes, No (screen 590,210), ...
			buttons.SetValue(b, i);
		}
		var bar = Part(common.gameObject, "ProgressBar", typeof(UISlider)).gameObject;
		SetField(common, "textList", labels);
		SetField(common, "tweenList", types);
		SetField(common, "setInvokeList", buttons);
		SetField(common, "otherGameObjectList", new[] { bar });
		var tag = AddScript(prefab, "PrefabTag");
		if (tag == null) return null;
		var children = Array.CreateInstance(common.GetType(), 1);
		children.SetValue(common, 0);
		SetField(tag, "prefabChildList", children);
		SetField(tag, "tweenList", new[] { WindowTween(prefab, "WindowIn") });

		var cam = new GameObject("UI Camera").AddComponent<Camera>();	// the scene's UI camera: a tap hits the buttons it shows
		cam.orthographic = true;
		cam.orthographicSize = 360f;
		cam.gameObject.AddComponent<UICamera>();
		var uiObj = new GameObject("DownloadUI");
		uiObj.SetActive(false);
		var ui = AddScript(uiObj, "iDownloadUI");
		var win = AddScript(new GameObject("DownloadWindow"), "iDownloadWindow");
		if (ui == null || win == null) return null;
		SetField(win, "windowPrefab", prefab);
		SetField(ui, "mDownloadWindow", win);
		uiObj.SetActive(true);
		return win;
	}

	static Component Part(GameObject parent, string name, object script)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return script is Type t ? go.AddComponent(t) : AddScript(go, (string)script);
	}

	static UITweener WindowTween(GameObject parent, string name)
	{
		var tw = (UITweener)Part(parent, name, typeof(TweenScale));
		tw.duration = 0.2f;
		tw.enabled = false;
		return tw;
	}

	// the text of the download window's message, once the window is made
	static string DownloadText(Component win)
	{
		if (win == null) return null;
		var tag = win.GetType().GetField("windowPrefabTag").GetValue(win);
		if (tag == null) return null;
		var common = ((Array)tag.GetType().GetField("prefabChildList").GetValue(tag)).GetValue(0);
		return ((UILabel[])common.GetType().GetField("textList").GetValue(common))[0].text;
	}

	// The debug menu's pick: the next loop (the main loop at main's debug start map) and the end of the menu's loop.
	static void DebugPick(string loop, Dictionary<string, object> mainFields)
	{
		var arg = Activator.CreateInstance(game.GetType("InitLoopArg"));
		if (mainFields.TryGetValue("dbgStartMap", out object map)) SetField(arg, "MapName", map);
		var dqloop = game.GetType("DQLOOP");
		game.GetType("mloop").GetMethod("NextLoop").Invoke(null, new[] { Enum.Parse(dqloop, loop), arg });
		game.GetType("dbgloop").GetProperty("Exit").SetValue(null, true);
		Console.WriteLine($"[player] debug menu: {loop} picked");
	}

	// The title scene's objects, in the order a scene loads them: fields are set while the objects
	// are inactive, then they are activated, so Awake sees the inspector's values.
	static bool BuildTitleScene(string boot, Dictionary<string, object> mainFields)
	{
		var sysData = new GameObject("AppSystemData");
		sysData.SetActive(false);
		var sys = AddScript(sysData, "AppSystemData");
		if (sys != null) SetField(sys, "systemPrefabs", new GameObject[0]);

		var appObj = new GameObject("App");
		appObj.SetActive(false);
		var camObj = new GameObject("AppCameraManager");
		camObj.transform.parent = appObj.transform;
		AddScript(camObj, "AppCameraManager");
		var app = AddScript(appObj, "App");

		// the debug menu's scene holds its own camera, which dbgloop looks up by name
		if (boot.StartsWith("DBG")) new GameObject("Debug Camera").AddComponent<Camera>();

		var mainObj = new GameObject("main");
		mainObj.SetActive(false);
		var m = AddScript(mainObj, "main");
		if (m != null) foreach (var kv in mainFields) SetField(m, kv.Key, kv.Value);
		if (app == null) return false;

		var bootField = app.GetType().GetField("bootLoop");
		bootField.SetValue(app, Enum.Parse(bootField.FieldType, boot == "DBG" ? "DBG_MENU" : boot));
		SetField(app, "appSystemData", sysData);

		mainObj.SetActive(true);
		appObj.SetActive(true);
		return true;
	}

	static Component AddScript(GameObject go, string className)
	{
		Type t = game.GetType(className);
		if (t == null) {
			Console.WriteLine($"[player] the boot scene names the script {className}, which is not in the build (pending)");
			return null;
		}
		return go.AddComponent(t);
	}

	static void SetField(object o, string name, object value) => o.GetType().GetField(name).SetValue(o, value);

	static object ReadStatic(string className, string field) =>
		game.GetType(className)?.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);

	static object CallStatic(string className, string method) =>
		game.GetType(className)?.GetMethod(method, BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes)?.Invoke(null, null);
}

// Logs each loop's init, main and exit: mloop's tables of loop routines are wrapped, each
// entry calling the game's routine unchanged.
class LoopLog
{
	Delegate inner;
	string name, phase;
	static LoopLog current;
	public static readonly List<string> Lines = new List<string>();

	public static void Wrap(Type mloop)
	{
		foreach (var (table, method) in new[] { ("LoopInit", "Init"), ("LoopMain", "Main"), ("LoopExit", "Exit") }) {
			var arr = (Array)mloop.GetField(table, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			for (int i = 0; i < arr.Length; i++) {
				var d = (Delegate)arr.GetValue(i);
				if (d == null) continue;
				var log = new LoopLog { inner = d, name = Enum.GetName(mloop.Assembly.GetType("DQLOOP"), i) ?? i.ToString(), phase = method };
				arr.SetValue(Delegate.CreateDelegate(d.GetType(), log, typeof(LoopLog).GetMethod(method)), i);
			}
		}
	}

	void Say()
	{
		if (current == this) return;
		current = this;
		Lines.Add($"loop {name} {phase.ToLowerInvariant()}");
	}

	public IEnumerator Init(object arg) { Say(); return (IEnumerator)inner.DynamicInvoke(arg); }
	public IEnumerator Main() { Say(); return (IEnumerator)inner.DynamicInvoke(); }
	public IEnumerator Exit() { Say(); return (IEnumerator)inner.DynamicInvoke(); }
}
