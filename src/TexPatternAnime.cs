// テクスチャのパターンを使ってアニメーションさせたモデルのクラス
public class TexPatternAnime {
	///////////////////////////////////////////////////////////
	// クラス宣言
	
	/// パターンデータクラス
	/// テクスチャ1枚分のパターンデータを持つ
	public class PatternData
	{
		/// <summary>
		/// 描画する時に乗算する色
		/// </summary>
		public UnityEngine.Color color;
		/// <summary>
		/// オリジナルテクスチャをおいている場所
		/// </summary>
		public string srcTexName { get; set; } 

		/// <summary>
		/// 描画先の配置先をおいている場所
		/// </summary>
		public string dstTexName { get; set; }

		/// <summary>
		/// 今のところ秒転送か領域転送か未定義
		/// </summary>
		public int type { get; set; }

		/// <summary>
		/// オリジナルテクスチャのパターンの左上の座標
		/// </summary>
		public int sx { get; set; }

		/// <summary>
		/// オリジナルテクスチャのパターンの左上の座標
		/// </summary>
		public int sy { get; set; }
	
		/// <summary>
		///オリジナルテクスチャのパターンの幅
		/// </summary>
		public int sw { get; set; }

		/// <summary>
		/// オリジナルテクスチャのパターンの高さ
		/// </summary>
		public int sh { get; set; }
	
		/// <summary>
		/// 描画先のパターンの左上の座標
		/// </summary>
		public int dx { get; set; }

		/// <summary>
		/// 描画先のパターンの左上の座標
		/// </summary>
		public int dy { get; set; }
	
		/// <summary>
		/// 描画先のパターンの幅
		/// </summary>
		public int dw { get; set; }

		/// <summary>
		/// 描画先のパターンの高さ
		/// </summary>
		public int dh { get; set; }
	
		/// <summary>
		/// waittimeの扱い
		/// -1かそれ以下で永遠に、0でこのパターンは無視
		/// </summary>
		public int wait { get; set; }

		/// <summary>
		/// Destination render target from the shared manager. Only SetDestination sets it and
		/// Unbind releases it; while it is null, both Draw paths do nothing.
		/// </summary>
		private DstObjManager.DstObj dstObj = null;
		/// <summary>
		/// 読み込んだTexutre2Dデータ
		/// </summary>
		public UnityEngine.Texture2D srcTex { get; set; }

		/// <summary>
		/// The material comes from the builder in the constructor. tmin/tmax hold source texture
		/// coordinates and pmin/pmax hold destination positions; CalcTexCoord fills all four.
		/// </summary>
		private UnityEngine.Material renderMat;
		private UnityEngine.Vector2 tmin;
		private UnityEngine.Vector2 tmax;
		private UnityEngine.Vector2 pmin;
		private UnityEngine.Vector2 pmax;
		public PatternData()
		{
			this.dstObj = null;

			srcTexName = null;
			dstTexName = null;
			srcTex = null;

			type = -1;
			sx = 0; sy = 0; sw = 0; sh = 0;
			dx = 0; dy = 0; dw = 0; dh = 0;
			wait = 0;
			renderMat = App.tpaBuilder.renderMat;
		}

		/// <summary>
		/// クローン作るよ
		/// </summary>
		/// <param name="dst">The destination.</param>
		public void Copy(ref TexPatternAnime.PatternData dst)
		{
			// Copies the settings and shares the same srcTex reference, but not dstObj or the
			// computed coordinates, so a clone draws nothing until SetDestination binds it. A null
			// dst is ignored.
			Debug.Assert(dst != null);
			if (dst != null)
			{
				dst.srcTexName = this.srcTexName;
				dst.dstTexName = this.dstTexName;
				dst.type = this.type;
				dst.sx = this.sx;
				dst.sy = this.sy;
				dst.sw = this.sw;
				dst.sh = this.sh;
				dst.dx = this.dx;
				dst.dy = this.dy;
				dst.dw = this.dw;
				dst.dh = this.dh;
				dst.wait = this.wait;
				dst.color = this.color;
				dst.srcTex = this.srcTex;
			}
		}

		/// <summary>
		/// Hands the destination back to the manager once. Clearing dstObj makes repeat calls
		/// harmless and stops later draws.
		/// </summary>
		public void Unbind()
		{
			if (dstObj != null)
			{
				App.tpaBuilder.dst_obj_mgr.Release(dstObj);
				dstObj = null;
			}			
		}

		/// <summary>
		/// Ignored unless a source texture is loaded and the destination is valid. CalcTexCoord
		/// divides by srcTex's size, so it must not run without one.
		/// </summary>
		public void SetDestination(DstObjManager.DstObj dst_obj)
		{
			if (srcTex != null && dst_obj != null && dst_obj.IsValid())
			{
				this.dstObj = dst_obj;
				CalcTexCoord();
			}
		}

		public void CalcTexCoord()
		{
			// Pixel rectangles become 0..1 coordinates with y flipped to a bottom-up origin. For a
			// 256x256 source with sx=64, sy=32, sw=64, sh=32: tmin=(0.25,0.125), tmax=(0.5,0.25),
			// then y flips to tmin.y=0.875, tmax.y=0.75.
			var mulByNormalize = new UnityEngine.Vector2(1.0f / srcTex.width, 1.0f / srcTex.height);
			var originP = new UnityEngine.Vector2(sx, sy);
			var originWh = new UnityEngine.Vector2(sw, sh);
			this.tmin = UnityEngine.Vector2.Scale(originP, mulByNormalize);
			this.tmax = this.tmin + UnityEngine.Vector2.Scale(originWh, mulByNormalize);
			this.tmax.y = 1.0f - this.tmax.y;
			this.tmin.y = 1.0f - this.tmin.y;

			// The destination rectangle is scaled by the original destination texture's size with
			// the same flip. The results are quad positions in the 0..1 space that GL.LoadOrtho
			// sets up in Draw.
			mulByNormalize = new UnityEngine.Vector2(1.0f / dstObj.originTex.width, 1.0f / dstObj.originTex.height);
			var destP = new UnityEngine.Vector2(dx, dy);
			var destWh = new UnityEngine.Vector2(dw, dh);
			this.pmin = UnityEngine.Vector2.Scale(destP, mulByNormalize);
			this.pmax = this.pmin + UnityEngine.Vector2.Scale(destWh, mulByNormalize);
			this.pmax.y = 1.0f - this.pmax.y;
			this.pmin.y = 1.0f - this.pmin.y;
		}

		public void Draw()
		{
			if (dstObj != null && dstObj.IsValid()
			    && renderMat != null
			    && srcTex != null)
			{
				// The previously active render texture is saved and restored at the end, so later
				// rendering is not left pointing at the destination.
				var oldRenderTexture = UnityEngine.RenderTexture.active;
				renderMat.SetTexture("_MainTex", srcTex);
				UnityEngine.RenderTexture.active = dstObj.renderTex;
				UnityEngine.GL.PushMatrix();
				UnityEngine.GL.LoadOrtho();
				
				// Each material pass draws the same quad; corners go top-left, top-right,
				// bottom-right, bottom-left in pixel terms.
				for (int i = 0; i < renderMat.passCount; ++i)
				{// 呼んでるか呼んでないかの確信が持てないのでとりあえずPassだけ呼ぶ
					renderMat.SetPass(i);
					UnityEngine.GL.Begin(UnityEngine.GL.QUADS);
					UnityEngine.GL.TexCoord2(tmin.x, tmin.y);
					UnityEngine.GL.Vertex3(pmin.x, pmin.y, 0.0f);
					UnityEngine.GL.TexCoord2(tmax.x, tmin.y);
					UnityEngine.GL.Vertex3(pmax.x, pmin.y, 0.0f);
					UnityEngine.GL.TexCoord2(tmax.x, tmax.y);
					UnityEngine.GL.Vertex3(pmax.x, pmax.y, 0.0f);
					UnityEngine.GL.TexCoord2(tmin.x, tmax.y);
					UnityEngine.GL.Vertex3(pmin.x, pmax.y, 0.0f);
					UnityEngine.GL.End();
				}
				UnityEngine.GL.PopMatrix();
				UnityEngine.RenderTexture.active = oldRenderTexture;
				// Marks the destination as changed after this pattern has painted onto it.
				dstObj.durty = true;
			}
		}

		/// <summary>
		/// Blits the untouched original texture over the whole destination, creating the render
		/// texture first if needed. The drawing flag allows only one blit per destination until
		/// ResetFlag, so several patterns sharing a destination do not wipe each other's work.
		/// </summary>
		public void DrawDefaultTexture()
		{
			if (dstObj != null && dstObj.IsValid()
			    && renderMat != null
			    && srcTex != null
			    && !dstObj.drawing)
			{
				var oldRenderTexture = UnityEngine.RenderTexture.active;
				if (!dstObj.renderTex.IsCreated())
				{
					dstObj.renderTex.Create();
				}
				UnityEngine.RenderTexture.active = dstObj.renderTex;
				UnityEngine.Graphics.Blit(dstObj.originTex, dstObj.renderTex);
				dstObj.drawing = true;
				UnityEngine.RenderTexture.active = oldRenderTexture;
			}
		}

		/// <summary>
		/// Reopens the destination for the next default blit; AnimeData.Step calls this for every
		/// pattern.
		/// </summary>
		public void ResetFlag()
		{
			if (dstObj != null)
			{
				dstObj.drawing = false;
			}
		}
	}
	
	// アニメーションデータクラス
	// パターンデータを複数持っていて、順番に描画させていく
	//
	// 使い方
	// 1 Regist関数でPatternDataのListをセット  順番は必ずまもってください
	// 2 Enableをよんで開始状態にする
	// 3 Drawで描画
	public class AnimeData
	{
		/// <summary>
		/// stateのcrc
		/// </summary>
		public uint crc { get; set; }

		/// <summary>
		/// このモーションに含まれるパターンたち
		/// </summary>
		public PatternData[] patterns { get; private set; }

		/// <summary>
		/// currentWait starts at -1, so Step does nothing until Draw has read a wait from a
		/// pattern. patternStep is how many patterns the last Draw painted, and Step advances
		/// currentIndex by it.
		/// </summary>
		public bool enable { get; private set; } // 有効かどうか
		public bool need_draw { get; private set; }
		private int currentIndex;			// 今のパターンID
		private int currentWait;			// 今まちじかん
		private int patternStep;			// 次のフレームでみるもの
		private float count;					// 時間を貯めるよ
		public AnimeData()
		{
			crc = 0;
			enable = false;
			need_draw = true;

			currentIndex = 0;
			currentWait = -1;
			patternStep = 1;
			count = 0;
		}
		
		// クローン作るよ
		public void Copy(ref TexPatternAnime.AnimeData dst)
		{
			// Copies crc and deep-copies each pattern, but not the enable flag or timing state. If
			// this object has no patterns, dst is left untouched.
			Debug.Assert(dst != null);
			if (dst != null && patterns != null)
			{
				dst.crc = this.crc;
				dst.patterns = new TexPatternAnime.PatternData[patterns.Length];
				for (int i = 0; i < patterns.Length; ++i)
				{
					dst.patterns[i] = new TexPatternAnime.PatternData();
					patterns[i].Copy(ref dst.patterns[i]);
				}
			}
		}

		/// <summary>
		/// Keeps the list's PatternData references in list order and restarts at the first pattern.
		/// Timing fields are left as they were.
		/// </summary>
		public void Regist(System.Collections.Generic.List<TexPatternAnime.PatternData> list)
		{
			patterns = new TexPatternAnime.PatternData[list.Count];
			if (patterns != null)
			{
				int i = 0;
				foreach (var p in list)
				{
					patterns[i++] = p;
				}
				currentIndex = 0;
			}
		}

		/// <summary>
		/// 進めます
		/// 一度もEnableかDisableを呼んでいない Anime は更新は行いません(なかよしモード用)
		/// </summary>
		public void Step(float step)
		{
			// Example with wait 5 and step 1 per call: count runs 1..5, and at 5 the index moves
			// on by patternStep. count restarts at zero, so any overshoot is dropped.
			if (enable && currentWait >= 0)
			{
				count += step;
				// 必要な回数飛ばしたらindexをずらして計算
				if (currentWait <= count)
				{
					count = 0.0f;
					need_draw = true;
					currentIndex += patternStep;
					if (currentIndex >= patterns.Length)
					{
						// Wrapping with currentIndex equal to patternStep means the last Draw
						// started at pattern 0 and painted every pattern. The image would repeat
						// unchanged, so no redraw is requested.
						if (currentIndex == patternStep)
						{// 先頭のパターンだけ
							need_draw = false;
						}
						currentIndex = 0;
					}
				}
			}
			// Flags are cleared on every call, even while disabled, so the next Draw can blit the
			// default texture again.
			if (patterns == null)
			{
				return;
			}
			foreach (var p in patterns)
			{
				p.ResetFlag();
			}
		}

		/// <summary>
		/// 内部状態をクリアする
		/// </summary>
		public void Reset()
		{
			// Returns to the first pattern with no wait pending; enable and need_draw are
			// untouched.
			count = 0.0f;
			currentIndex = 0;
			currentWait = -1;
			patternStep = 1;
		}

		/// <summary>
		/// 表示を始める
		/// </summary>
		public void Enable()
		{
			enable = true;
		}
		
		/// <summary>
		/// 表示を止めて内部状態を初期化する
		/// </summary>
		public void Disable()
		{
			enable = false;
			Reset();
		}

		/// <summary>
		/// 描画を行う
		/// </summary>
		public void Draw()
		{
			// Every destination is first restored to its default texture, then the current pattern
			// is painted over it.
			if (patterns == null)
			{
				return;
			}
			// 表示可能なパターンを描画先に全部描画
			for (int i = 0; i < patterns.Length; ++i)
			{
				var pattern = patterns[i];
				if (pattern != null)
				{
					pattern.DrawDefaultTexture();
				}
			}
			if (enable)
			{// ここからアニメの本体
				// Painting runs from currentIndex. A wait of 0 chains to the next pattern in the
				// same frame, a negative wait holds the frame forever (Step skips while
				// currentWait < 0), and a positive wait makes Step count that long. Waits
				// [0,0,3,-1] paint 0..2 (patternStep 3), then after 3 units paint 3 and hold.
				var pattern = patterns[currentIndex];
				patternStep = 0;
				while (pattern != null)
				{// 待ち時間が0の間、0以外を発見するまで一気に塗る
					pattern.Draw();
					patternStep++;
					currentWait = pattern.wait;
					if (currentWait < 0)
					{
						pattern = null;
					}
					else if (currentWait == 0)
					{// 非表示の間は時短で描画
						// If the last pattern has wait 0, the chain ends with currentWait 0, so
						// the next Step advances at once.
						int next_index = currentIndex + patternStep;
						if (next_index < patterns.Length)
						{
							pattern = patterns[next_index];
						}
						else
						{
							pattern = null;
						}
					}
					else
					{
						pattern = null;
					}
				}
			}
			// Cleared once the current state has been painted; Step sets it again when the index
			// moves.
			need_draw = false;
		}

		/// <summary>
		/// デフォルトで設定されているテクスチャを描画先いっぱいに書いて戻す(初期化用)
		/// </summary>
		public void DrawDefaultTexture()
		{
			if (patterns == null)
			{
				return;
			}
			// 表示可能なパターンを描画先に全部描画
			for (int i = 0; i < patterns.Length; ++i)
			{
				var pattern = patterns[i];
				if (pattern != null)
				{
					pattern.DrawDefaultTexture();
				}
			}
		}

		/// <summary>
		/// Releases every pattern's destination; each pattern ignores the call if it is already
		/// unbound.
		/// </summary>
		public void Unbind()
		{
			if (patterns == null)
			{
				return;
			}
			foreach (var p in patterns)
			{
				p.Unbind();
			}
		}
	}
	//////////////////////////////////////////
	// クラスデータ

	private AnimeData[] animations;		// パターン郡

	//////////////////////////////////////////////////

	public bool need_draw { get; set;}	// 再描画の必要があるかどうか(外からいじらない)
	
	// コンストラクタ
	public TexPatternAnime()
	{ 
		animations = null;
		need_draw = true;
	}

	/// <summary>
	/// Deep-copies every animation through AnimeData.Copy. need_draw and bindings stay with each
	/// object, so the copy needs its own Bind.
	/// </summary>
	public void Copy(ref TexPatternAnime dst)
	{
		Debug.Assert(dst != null);
		if (dst != null && this.animations != null)
		{
			dst.animations = new TexPatternAnime.AnimeData[animations.Length];
			for (int i = 0; i < animations.Length; ++i)
			{
				dst.animations[i] = new TexPatternAnime.AnimeData();
				animations[i].Copy(ref dst.animations[i]);
			}
		}
	}

	/// <summary>
	/// Each pattern with a loaded source and a destination name is matched to a destination by the
	/// CRC of that name.
	/// </summary>
	public void Bind(UnityEngine.Renderer[] modelRenderers)
	{
		if (modelRenderers == null)
		{
			DebugDefs.CharaLogWarning("[face anime]model renderers is null");					
			return;
		}
		if (this.animations == null)
		{
			DebugDefs.CharaLogWarning("[face anime]not have animations");
			return;
		}
		foreach (var a in animations)
		{
			if (a.patterns == null)
			{
				DebugDefs.CharaLogWarning("[face anime]not have patterns");
				continue;
			}
			foreach (var p in a.patterns)
			{// パターンの数だけ
				if (p != null &&  p.srcTex != null && p.dstTexName != null)
				{
					var crc = TpaBuilder.GetCRC(p.dstTexName);
					DstObjManager.DstObj dst_obj = null;
					foreach (var r in modelRenderers)
					{// モデルデータ、プレイヤーの数だけ 
						// Renderers are tried in order. A valid destination already in the manager
						// is reused with refCount raised. Otherwise the renderer's materials are
						// scanned for a _MainTex named dstTexName and a new entry is added. The
						// first renderer that yields one wins.
						if (r != null)
						{
							var obj = App.tpaBuilder.dst_obj_mgr.Get(crc, r);
							if (obj != null && obj.IsValid())
							{
								dst_obj = obj;
								dst_obj.refCount++;
								break;
							}
							else if (r.materials != null)
							{
								foreach (var m in r.materials)
								{
									if (m == null)
									{
										continue;
									}
									var tex = m.GetTexture("_MainTex");
									if (tex != null && tex.name == p.dstTexName)
									{
										dst_obj = App.tpaBuilder.dst_obj_mgr.Add(crc, r, m, tex);
										break;
									}
								}
								if (dst_obj != null)
								{
									break;
								}
							}
						}
					}
					// Patterns with no matching texture stay unbound and only log a warning; their
					// draw calls then do nothing.
					if (dst_obj != null)
					{
						p.SetDestination(dst_obj);
					}
					else
					{
						DebugDefs.CharaLogWarning("[face anime]dst tex not found : " + p.dstTexName + "\n出力先のテクスチャが見つかりませんでした。モデルにテクスチャが設定されているか確認してください");
					}
				}
			}
		}
		// Forces a repaint with the new bindings.
		need_draw = true;
	}

	// アニメを扱う
	public void Step(float step)
	{
		// need_draw is ORed, so it stays set until Draw clears it, even if later animations report
		// no change.
		int num = animations.Length;
		for (int i = 0; i < num; ++i)
		{
			var a = animations[i];
			a.Step(step);
			need_draw = need_draw || a.need_draw;
		}
	}
	public void Draw()
	{
		int num = animations.Length;
		for (int i = 0; i < num; ++i)
		{
			var a = animations[i];
			a.Draw();
		}
		// All animations have been painted, so the pending repaint is done.
		need_draw = false;
	}

	/// <summary>
	/// 全ての内容をデフォルトで設定されているテクスチャで置き換える
	/// </summary>
	public void DrawDefaultTexture()
	{
		// need_draw is set afterwards so the next Draw paints the animations back over the
		// defaults.
		int num = animations.Length;
		for (int i = 0; i < num; ++i)
		{
			var a = animations[i];
			a.DrawDefaultTexture();
		}
		need_draw = true;
	}

	/// <summary>
	/// アニメをまわします
	/// </summary>
	/// <param name="name">View名</param>
	public void Enable(string name)
	{
		// An unknown name does nothing. need_draw is set only when the state actually changes,
		// here from disabled to enabled.
		var anim = GetAnimData(name);
		if (anim != null)
		{
			if (!anim.enable)
			{
				need_draw = true;
			}
			anim.Enable();
		}
	}
	public void Enable(int index)
	{
		var anim = GetAnimData(index);
		if (anim != null)
		{
			if (!anim.enable)
			{
				need_draw = true;
			}
			anim.Enable();
		}
	}
	/// <summary>
	/// Disabling also resets the timing, so a later Enable restarts from the first pattern.
	/// </summary>
	public void Disable(string name)
	{
		var anim = GetAnimData(name);
		if (anim != null)
		{
			if (anim.enable)
			{
				need_draw = true;
			}
			anim.Disable();
		}
	}
	public void Disable(int index)
	{
		var anim = GetAnimData(index);
		if (anim != null)
		{
			if (anim.enable)
			{
				need_draw = true;
			}
			anim.Disable();
		}
	}
	/// <summary>
	/// Every animation is disabled and reset, and a repaint is requested whatever each one's
	/// previous state.
	/// </summary>
	public void DisableAll()
	{
		int num = animations.Length;
		for (int i = 0; i < num; ++i)
		{
			var a = animations[i];
			a.Disable();
		}
		need_draw = true;
	}

	/// <summary>
	/// アニメーションの内部状態をリセットする
	/// </summary>
	public void Reset(string name)
	{
		var anim = GetAnimData(name);
		if (anim != null)
		{
			anim.Reset();
		}
	}
	public void Reset(int index)
	{
		var anim = GetAnimData(index);
		if (anim != null)
		{
			anim.Reset();
		}
	}
	/// <summary>
	/// 今のアニメの状態を調べる
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public bool Check(int index)
	{
		// Returns false both for an out-of-range index and for a disabled animation.
		var anim = GetAnimData(index);
		if (anim != null)
		{
			return anim.enable;
		}
		return false;
	}
	
	/// <summary>
	/// Compares the CRC of name with each animation's crc and returns the first match. It returns
	/// -1 for a null name, no animations or no match, and GetAnimData then turns -1 into null.
	/// </summary>
	public int SearchGroupName(string name)
	{
		if (name != null && animations != null)
		{
			uint crc = TpaBuilder.GetCRC(name);
			int num = animations.Length;
			for (int i = 0; i < num; ++i)
			{
				var a = animations[i];
				if (a.crc == crc)
				{
					return i;
				}
			}
		}
		return -1;
	}

	public void Unbind()
	{
		if (this.animations != null)
		{
			int num = this.animations.Length;
			for (int i = 0; i < num; ++i)
			{
				this.animations[i].Unbind();
			}
		}
		need_draw = true;
	}

	///////////////////////////////////////////////////
	//
	// private関数
	private AnimeData GetAnimData(string name)
	{
		var index = SearchGroupName(name);
		return GetAnimData(index);
	}
	
	// アニメのデータを取得
	// ここは不正値チェックをします
	private AnimeData GetAnimData(int index)
	{
		// The range check turns a bad or -1 index into null, so the by-name and by-index callers
		// become no-ops.
		if (0 <= index && index < animations.Length)
		{
			return this.animations[index];
		}
		return null;
	}
	/// <summary>
	/// Replaces the whole set, keeping list order; the int overloads of Enable, Disable, Reset and
	/// Check index into this order.
	/// </summary>
	public void RegistAnimData(System.Collections.Generic.List<AnimeData> list)
	{
		animations = new AnimeData[list.Count];
		int i = 0;
		foreach (var l in list)
		{
			animations[i++] = l;
		}
	}
}
