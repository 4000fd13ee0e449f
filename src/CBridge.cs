/*
 * Simulates a suspension bridge model as a chain of spring-linked nodes and drives the model's
 * bones from that simulation. SetUp finds the bridge part nearest the controlled character and
 * collects its bones. It then builds a lower row of movable nodes hung by springs from a row of
 * fixed anchors. Each OnChara call works out which plank each character stands on, snaps them to
 * it, tilts planks by their sideways offset and pushes nodes down for swinging characters. Update
 * steps the springs while m_stat is BRG_MOVE. Once nobody is on board and vertical motion settles,
 * the bones return to rest and the bridge goes idle.
 */
using UnityEngine;

public class CBridge : CppClass
{
    /// <summary>
    /// Upper bound on bones read from the model; it sizes the node, rope, bone and quad tables.
    /// </summary>
    private const int BNUM = 23;
    /// <summary>
    /// Two nodes per bone: a movable lower node and a fixed upper anchor.
    /// </summary>
    private const int NNUM = BNUM * 2;
    /// <summary>
    /// Room for BNUM-1 plank ropes plus one hanger per bone.
    /// </summary>
    private const int RNUM = NNUM - 1;

    public const int BRG_NULL = 0;
    public const int BRG_MOVE = 1;

    public CBridge()
    {
        Init();
    }

    string m_bridge_name;

    /// <summary>
    /// BRG_NULL while idle and BRG_MOVE once someone is on board; Update only steps the simulation
    /// in BRG_MOVE.
    /// </summary>
    int m_stat;

    int m_num;	// かかっているプレイヤーの数

    /// <summary>
    /// Set at the end of SetUp and cleared by Init and Reset; Update, OnChara and Push do nothing
    /// while it is false.
    /// </summary>
    bool setup_flg;

    /// <summary>
    /// Count of bones actually found (at most BNUM); every per-bone loop runs to this, not to BNUM.
    /// </summary>
    int m_born_num;
    int m_node_num;
    int m_rope_num;

    /// <summary>
    /// Nodes 0..m_born_num-1 form the lower chain tied to bones; nodes m_born_num..2*m_born_num-1
    /// are the anchors above them.
    /// </summary>
    HBNODE[] m_node = mg_memory.NEW_TABLE<HBNODE>(null, NNUM);
    HBROPE[] m_rope = mg_memory.NEW_TABLE<HBROPE>(null, RNUM);

	Transform[] m_born = new Transform[BNUM];
    Vector3[] m_born_euler = new Vector3[BNUM];
    /// <summary>
    /// Rest local pose captured by ResetCtrlFrame; Move offsets bones from it and ResetBorn
    /// restores it.
    /// </summary>
    Vector3[] m_born_initial_pos = new Vector3[BNUM];
    Quaternion[] m_born_initial_rot = new Quaternion[BNUM];

	/// <summary>
	/// Compared by reference, so when the same part is picked again its bones are not reread.
	/// </summary>
	CMapParts m_controlling_parts;

    /// <summary>
    /// Plank index per character from GetOnBoard, or -1 when off; it has 8 slots, so OnChara needs
    /// num of at most 8.
    /// </summary>
    int[] m_idx = new int[8];
    /// <summary>
    /// One quad per plank between bones i and i+1, rebuilt on each OnChara call.
    /// </summary>
    Vector3[][] m_sqr = InitSqr();

    #region 吊り橋の初期化関連
    //-----------------------------------------
    // PRIVATE
    //-----------------------------------------

    //-------------------------------------------
    //	矩形形状
    //-------------------------------------------
    static Vector3[][] InitSqr()
    {
        Vector3[][] sqr = new Vector3[BNUM - 1][];
        for (int i = 0; i < sqr.Length; i++)
        {
            sqr[i] = new Vector3[4];
        }
        return sqr;
    }

	//-------------------------------------------
	//	その矩形内にpがあるかどうかをチェック
	//-------------------------------------------
    public bool InSquare(Vector3[] sqr, Vector3 p)
	{
        // The quad is tested as triangles (0,1,2) and (2,3,0), each scaled by 1.2 first, so points
        // slightly outside the plank outline still count as on it.
        Vector3[] tmp = new Vector3[3];

		tmp[0] = sqr[0];
		tmp[1] = sqr[1];
		tmp[2] = sqr[2];
        dq_wind_forUnity.tkTriangleScale(tmp, tmp, 3, 1.2f);
        if (dq_wind_forUnity.tkInTriangleY(p, tmp))
			return true;		// 四角形の中にあり

		tmp[0] = sqr[2];
		tmp[1] = sqr[3];
		tmp[2] = sqr[0];
        dq_wind_forUnity.tkTriangleScale(tmp, tmp, 3, 1.2f);
        if (dq_wind_forUnity.tkInTriangleY(p, tmp))
			return true;		// 四角形の中にあり

		return false;
	}
    #endregion
    #region 行動__吊り橋の操作関連
    //-----------------------------------------
    // ACTION
    //-----------------------------------------
    // 
    //-------------------------------------------
    //	橋の回転x操作位置
    //-------------------------------------------
    public void SetBridgeRotationX(Vector3[] bpos, BRIDGEINFO[] inf, int[] idx, int num)
	{
        // For each character on a plank, builds a sideways tilt that peaks at that plank and
        // decays outward, and blends it with the tilt from the neighbouring plank nearer the feet.
        // The sum is clamped, written to bones 1..m_born_num-2, and used to shift each character's
        // height.
        Vector3 bp1, bp2, bpbase, dist0, dist, perp;
        float[] h_length = new float[8];
        float h, rot_x, loca;
        int i, j;

        // Tilt summed per bone over all characters; slots 0 and m_born_num-1 are never written to
        // bones.
        float[] rotx = new float[BNUM];

		for(j = 0; j < num; j++)
		{
			if (idx[j] < 0)
			{
				continue;
			}

			float percent;
            float[] rotx0 = new float[BNUM];
            float[] rotx1 = new float[BNUM];

			// 吊り橋の位置が入ってくる
            bp1 = bpos[idx[j]];
			// Heights are zeroed, so the distance and side test happen in the horizontal plane.
			bp1[1] = 0;
			bp2 = bpos[idx[j] + 1];
			bp2[1] = 0;
            bpbase = inf[j].pos; // プレイヤーの場所
			bpbase[1] = 0;

			// 板の中心線からプレイヤーまでの距離
            h_length[j] = dq_wind_forUnity.tkPerpendicularLength(bp1, bp2, bpbase);
            dist0 = bp2 - bp1;
            dist = bpbase - bp1;
            // The sign of the cross product's y tells which side of the bp1 to bp2 line the
            // character is on, and that sign is given to h_length.
            perp = Vector3.Cross(dist0, dist);
            if (perp.y < 0)
			{
				// 反対側に乗っているとき
                h_length[j] = -h_length[j];
			}
			// Tilt grows with the offset: 42 units off-centre gives -0.314, which the later clamp
			// cuts to -0.2.
			rot_x = -0.314f * (h_length[j] / 42.0f);

            float len0 = dist0.magnitude;
            float len = dist.magnitude;
            // Fraction of the plank from bp1 to the feet; for example, 12 of 16 gives 0.75, so
            // add_num picks the next plank.
            percent = len / len0;

            int add_num;
            if (percent > 0.5f)
            {
                add_num = idx[j] + 1; // 足の位置がbp2寄り
            }
            else
            {
                add_num = idx[j] - 1; // 足の位置がbp1寄り
            }

            float per2 = rot_x;

            // 中央に近いほど大きく傾ける
            loca = Mathf.Abs(idx[j] + 1.0f - m_born_num / 2.0f);
            loca = (m_born_num - 1.0f) / 2.0f - loca;
            loca /= (m_born_num - 1.0f) / 2.0f;

            per2 *= loca;

            rotx0[idx[j]] += per2;
            rotx0[idx[j] + 1] += per2;

            // Each outward step divides by 1.15 and writes only indices still inside
            // 0..m_born_num-1.
            int spread = Mathf.Abs(m_born_num - idx[j]) - 2;
            for (i = 0; i < spread; i++)
			{
				// 減衰させながら波及させてゆく
				per2 /= 1.15f;
                if (idx[j] - i - 1 >= 0)
                {
                    rotx0[idx[j] - i - 1] += per2;
                }
                if (idx[j] + i + 2 < m_born_num)
                {
                    rotx0[idx[j] + i + 2] += per2;
                }
			}

			// The neighbour contributes only when 0 < add_num < m_born_num-1, which also keeps
			// add_num+1 a valid bone.
			if ((add_num > 0) && (add_num < m_born_num - 1))
			{
                float per3 = rot_x;

                // 中央に近いほど大きく傾ける
                loca = Mathf.Abs(add_num + 1.0f - m_born_num / 2.0f);
                loca = m_born_num / 2.0f - loca;
                loca /= m_born_num / 2.0f;

                per3 *= loca;

                rotx1[add_num] += per3;
                rotx1[add_num + 1] += per3;

                int add_spread = Mathf.Abs(m_born_num - add_num) - 2;
                for (i = 0; i < add_spread; i++)
				{
					// 減衰させながら波及させてゆく
                    per3 /= 1.15f;
                    if (add_num - i - 1 >= 0)
                    {
                        rotx1[add_num - i - 1] += per3;
                    }
                    if (add_num + i + 2 < m_born_num)
                    {
                        rotx1[add_num + i + 2] += per3;
                    }
				}
			}

            // 足の位置によって、重み付けをする
            percent = 1.0f - Mathf.Abs(percent - 0.5f);
            for (int k = 1; k < m_born_num - 1; k++)
            {
                rotx[k] += Mathf.Lerp(rotx1[k], rotx0[k], percent);
            }
        }

        // 板の傾きを制限する
        for ( i = 0; i < m_born_num; i++)
        {
            // The clamp comes after summing, so several characters together cannot push a bone
            // past ±0.2.
            if (rotx[i] > 0.2f)
            {
                rotx[i] = 0.2f;
            }
            if (rotx[i] < -0.2f)
            {
                rotx[i] = -0.2f;
            }
        }

        for (i = 1; i < m_born_num - 1; i++)
        {
            Vector3 euler = m_born_euler[i];
            rot_x = rotx[i];
            euler.x = rot_x;
            m_born_euler[i] = euler;
            // Only the x angle changes; the other angles keep the values read from the model.
            m_born[i].localRotation = CalculateRot(i);
        }

        for (j = 0; j < num; j++)
		{
            if ((idx[j]) == -1)
			{
				continue;
			}

            Vector3 euler = m_born_euler[idx[j]];
            // Raises or lowers the character by sin(tilt) times the signed offset, so a character
            // on the low side sinks with the plank.
            h = Mathf.Sin(euler[0]);
            inf[j].pos.y += h * h_length[j];
		}
	}

	//-------------------------------------------
	//	プレイヤーが乗ってるかをチェック
	//-------------------------------------------
    public int GetOnBoard(Vector3 p)
	{
		int idx = -1;
        int min, max, i;
        float sb;
        Vector3 sq;

        // The radius is three bone spacings, taken from bones 0 and 1: a spacing of 16 gives 48
        // squared, which is 2304.
        sq = Conversion.ToDQ8Pos(m_born[0].position);
        Vector3 h_tkb = Conversion.ToDQ8Pos(m_born[1].position);

        sq -= h_tkb;
        sq *= 3.0f;
        sb = sq[0] * sq[0] + sq[1] * sq[1] + sq[2] * sq[2];

		// Finds the first bone within that radius; if none of bones 0..m_born_num-3 qualifies, the
		// point is off the bridge.
		for( i = 0; i < m_born_num-2; i++ )
		{
			// 近いボーンを探す
            sq = Conversion.ToDQ8Pos(m_born[i].position);
            Vector3 h_tkb2 = sq - p;
			if( ( (h_tkb2[0]*h_tkb2[0]) + (h_tkb2[1]*h_tkb2[1]) +
				                    (h_tkb2[2]*h_tkb2[2]) ) < sb)
			{
				break;
			}
		}

		if ( i == m_born_num - 2 )
		{
			return -1;
		}

		// Only up to six quads are tested, starting at that bone and capped at plank m_born_num-2.
		min = i;
		max = min + 6;
		int h_m = m_born_num - 1;
		if ( max > h_m )
		{
			max = h_m;
		}

		for( i = min; i < max; i++ )
		{
			// The first match wins, so where enlarged quads overlap, the lower plank index is
			// chosen.
			if ( InSquare( m_sqr[i], p ) )
			{
				idx = i;
				break;
			}
		}
        return idx;
    }

	//-------------------------------------------
	//	静止チェック
	//-------------------------------------------
    public bool IsStop()
    {
        Vector3 vel;

        // Only nodes 2..m_born_num-4 are checked; a y speed under 0.1 in magnitude truncates to 0
        // and counts as still.
        for (int i = 2; i < m_born_num - 3; i++)
		{
            m_node[i].GetVelocity(out vel);
            if ((int)((vel)[1] * 10f) != 0) // y * 10 != 0
            {
                return false;
            }
        }
        return true;
    }

    //-------------------------------------------
    //	動かす
    //-------------------------------------------
    public void Move()
	{
        Vector3 pos;
		int i;

		// Forces are cleared, then ropes apply spring forces, then nodes update; the anchor nodes
		// get neither InitForce nor Update here.
		for (i = 0; i < m_born_num; i++)
		{
			m_node[ i].InitForce();
		}
		for( i = 0; i < m_rope_num; i++ )
		{
			m_rope[ i ].Update();
		}
		for (i = 0; i < m_born_num; i++)
		{
			m_node[ i].Update();
            m_node[i].GetPosition(out pos);
            // x is dropped, so bones move only in the other two axes, offset from their rest pose.
            pos.x = 0f;
            m_born[i].localPosition = m_born_initial_pos[i] + Conversion.DQ8ToUnityPos(pos);
		}

		// Settling is checked only with nobody on board; ExcludeControl then restores the rest
		// pose and releases the bones, and BRG_NULL stops Update from calling Move.
		if( m_num == 0 )
		{
			if( IsStop() )
			{
				ExcludeControl();
				m_stat = BRG_NULL;
			}

		}
	}

	//-------------------------------------------
	//	ひっぱる
	//-------------------------------------------
    public void Push(int idx, float amp)
    {
        int i;

        if (!setup_flg)
            return;

        // idx names a plank, so both idx and idx+1 must be nodes.
        if (idx < 0 || idx >= m_born_num - 1)
            return;

        Vector3 v, pos;

        // More steps near the middle: with 23 bones, idx 11 gives (11-0)/2 = 5 steps and idx 1
        // gives (11-10)/2 = 0.
        int spread = m_born_num / 2 - Mathf.Abs(idx - m_born_num / 2);
        spread /= 2;
        v = Vector3.zero;
        // The downward push shrinks as the bone count grows: 23 bones gives -0.0875×amp and 10
        // bones gives -1.55×amp.
        v[1] = -(m_born_num * -0.1125f + 2.675f);
        v[1] *= amp;

        m_node[idx].AddVelocity(v);
        m_node[idx + 1].AddVelocity(v);

        for (i = 0; i < spread; i++)//減衰させながら波及
        {
            v[1] /= 1.2f;
            // This test and the one below skip node 0 and node m_born_num-1, the fixed ends.
            if (idx - i - 1 > 0)    //配列はゼロスタートなのでゼロを超えるまで
            {
                m_node[idx - i - 1].AddVelocity(v);
            }
            if (idx + i + 2 < m_born_num - 1)
            {
                m_node[idx + i + 2].AddVelocity(v);
            }
        }
    }
    #endregion
    #region 行動__ターゲット位置の再計算関連
    //-------------------------------------------
    //	コントローラーの位置にそったフレームの再計算
    //-------------------------------------------
    public bool ResetCtrlFrame(dqCScene scene)
	{
		// Picks the nearest part named m_bridge_name among the active maps and takes its bones
		// when it differs from the held part. Returns false when anything is missing, releasing
		// control once it has switched.
		CMap[] mapBuf = new CMap[32];
        int     result;
		CMapParts best = null;
        CMapParts[] parts_table = new CMapParts[8];
		int registered_num = 0;
        Vector3 pos, h_val;
		float tmp = 0.0f;

        CCharacter2 chara = scene.GetControlChara();
        if (chara == null) return false;

        result = scene.GetActiveMap(mapBuf, 32);

		if (result <= 0) {
			return false;
		}

		if (m_bridge_name == null) {
			return false;
		}

		for(int j = 0; j < result;j++) {
			// Each call fills parts_table from offset registered_num with at most the remaining
			// room, so all maps together add at most 8 parts.
			registered_num += mapBuf[j].GetPlaceParts(m_bridge_name, parts_table, 8 - registered_num, registered_num);
			if(registered_num >= 8) {
				break;
			}
		}

		// パーツが用意されていなかった場合
		if(registered_num == 0) {
			return false;
		}

		// キャラの位置を取得する
		pos = chara.GetPosition();

		// Parts whose squared distance is 1e8 or more (10000 units) are never chosen.
		float min = 100000000.0f;

		// 一番近いパーツを選ぶ
		for(int i = 0;i < registered_num;i++) {
			//キャラと近いパーツをとる
			h_val = parts_table[i].GetPosition();
			tmp = (pos - h_val).sqrMagnitude;
			if (tmp < min) {
				best = parts_table[i];
				min = tmp;
			}
		}

		if(best == null) {
			return false;
		}

		// 前のパーツと同じだった場合、パーツの切り替えは行わない
		if( m_controlling_parts == best ) {
			return true;
		}

		// 吊り橋に登録されているパーツを変更する．
		m_controlling_parts = best;
		// ChangeControl restores and releases the previous bridge's bones before recording the new
		// part.
		ChangeControl( best);

		// 吊り橋を見つける
		CMapPiece hasi = best.SearchPiece("hasi");
        if (!hasi) { ExcludeControl(); return false; }

        Transform obj = hasi.unityNode;
        if (!obj) { ExcludeControl(); return false; }

        // ボーン数をカウントする
        m_born_num = 0;
		// Bones are read as b1, b2 and so on, stopping at the first missing name.
		while(m_born_num < BNUM) {
			m_born[m_born_num] = Utility.FindTransform(obj, "b" + (m_born_num + 1));
			if(!m_born[m_born_num]) {
				break;
			}

            m_born_euler[m_born_num] = Conversion.ToDQ8Rot ( m_born[m_born_num].localEulerAngles);
            m_born_initial_pos[m_born_num] = m_born[m_born_num].localPosition;
            m_born_initial_rot[m_born_num] = m_born[m_born_num].localRotation;

			m_born_num++;
		}

		// ボーンの数が足りなかった場合
		if(m_born_num <= 0) {
			ExcludeControl();
			return false;
		}

		return true;
	}
    #endregion
    #region 行動__吊り橋の起動停止関連
    //-------------------------------------------
    //	初期化
    //-------------------------------------------
    public void Init()
	{
		m_bridge_name = string.Empty;
		m_stat = BRG_NULL;
		setup_flg = false;

		setup_flg = false;
		m_born_num = 0;
		m_node_num = 0;
		m_rope_num = 0;

        for (int i = 0; i < BNUM; i++)
        {
            m_born[i] = null;
        }
	}

	//-------------------------------------------
	//	起動設定
	//-------------------------------------------
	public void SetUp( CMap map, string bridge_name, dqCScene scene)
	{
		if( map == null )
		{
			return ;
		}
		if( bridge_name == null )
		{
			return ;
		}
		if( scene == null )
		{
			return ;
		}

		m_bridge_name = bridge_name;

		// Releasing the held part first means ResetCtrlFrame always rereads bones here.
		ExcludeControl();

		if (!ResetCtrlFrame(scene))
		{
			return;
		}

		// モデルやオブジェクトの位置合わせ
		int i;
		Vector3 v;
		// For example, 23 bones gives 46 nodes and 45 ropes.
		m_node_num = m_born_num * 2;
		m_rope_num = m_node_num - 1;

		
		for (i=0; i < m_born_num; i++)
		{
			int idx = i + m_born_num;

			// Lower nodes sit 16 units apart along x at y=0; only the two end nodes are fixed, so
			// the chain hangs between them.
			v = new Vector3(i * 16, 0, 0);
			m_node[i].SetPosition( v );
            v = Vector3.zero;
			m_node[i].SetVelocity ( v );
			m_node[i].SetMass ( 5 );
			m_node[i].SetMass2 ( 0 );
			if( (i==0) || (i == (m_born_num-1)) )
			{
				m_node[i].SetFix ( true );
			}
			else
			{
				m_node[i].SetFix ( false );
			}

			// Each anchor sits 6 units above its lower node and is fixed.
			v.Set( i*16, 6, 0);
			m_node[ idx ].SetPosition( v );

            v = Vector3.zero;
			m_node[ idx ].SetVelocity( v );
			m_node[ idx ].SetMass ( 1 );
			m_node[ idx ].SetMass2( 0 );
			m_node[ idx ].SetFix ( true );
		}

		for (i=0; i < m_born_num-1; i++)
		{
			// Ropes 0..m_born_num-2 link neighbouring lower nodes with the stiff 192 spring.
			m_rope[i].Connect(m_node[i],m_node[i+1]);
			m_rope[i].SetSpring (192f);
		}

		for (i=0; i < m_born_num; i++)
		{
			// Hangers occupy ropes m_born_num-1..2*m_born_num-2, each tying a lower node to its
			// anchor with the softer 12.4 spring.
			int idx = m_born_num + i - 1;
			m_rope[idx].Connect ( m_node[i], m_node[i + m_born_num] );
			m_rope[idx].SetSpring ( 12.4f );
		}
		
		// One Move places the bones before setup_flg lets Update and OnChara run.
		Move();
		setup_flg = true;
	}
	

	//-------------------------------------------
	//	リセット
	//-------------------------------------------
	public void Reset()
	{
		// Only disables the bridge; bones and nodes keep their state until SetUp runs again.
		setup_flg = false;
	}
    #endregion
    #region 行動__吊り橋の管理
    //-----------------------------------------
    // update
    //-----------------------------------------
    //-------------------------------------------
    //	更新
    //-------------------------------------------
    public void Update()
	{
		if (!setup_flg)
		{
			return;
		}

		if( m_stat == BRG_NULL )
		{
			// 停止状態の時	
			return ;
		}
	
		Move(); // 更新処理
	}

	//-------------------------------------------
	//	キャラに渡す
	//-------------------------------------------
    public void OnChara(BRIDGEINFO[] inf, int num, dqCScene scene)
    {
        float modelOff;
        int i;
        Vector3[] bpos = new Vector3[BNUM];
        Vector3 v;

        if (scene == null)
        {
            return;
        }
        if (!setup_flg)
        {
            return;
        }

        // Run on each call, so control follows the nearest bridge part as the character moves.
        if (!ResetCtrlFrame(scene))
        {
            return;
        }

        // Foot offset below the stored character position; it is subtracted for the plank tests
        // and added back when snapping.
        modelOff = Conversion.ToDQ8PosY(0.04155f);

		// 配置されているものを渡すようにしてみる
        for ( i = 0; i < m_born_num; i++)
        {
            bpos[i] = Conversion.ToDQ8Pos(m_born[i].position);
        }

		// 矩形の形状を指定しておく．
        for ( i = 0; i < (m_born_num - 1); i++)
        {
            Vector3[] locapos = new Vector3[2] { bpos[i], bpos[i + 1] };
            // Builds the quad for plank i from its two end bones, with 150 as the width argument.
            dq_wind_forUnity.tkCreateSquareFromSegment(m_sqr[i], locapos, 150);
        }

        for (i = 0; i < num; i++)
        {
            v = inf[i].pos;
            v[1] -= modelOff;
            m_idx[i] = GetOnBoard(v);
        }
        i = 0;
        m_num = 0;
        for (i = 0; i < num; i++)
        {
            if (m_idx[i] != -1)
            {
                m_num++;
            }
        }


        // Only starts motion; m_stat goes back to BRG_NULL only in Move, once the bridge is still
        // and nobody is on board.
        if (m_num > 0)
        {
            m_stat = BRG_MOVE;
        }

        Vector3 h_tkb;
        float[] ground = new float[8];
        i = 0;
        for (i = 0; i < num; i++)
        {
			if( m_idx[i] < 0 )
			{
				inf[i].on = false;
				continue;
			}

			// 乗っている板の両端
            Vector3 h_val0 = bpos[m_idx[i]];
            Vector3 h_val1 = bpos[m_idx[i] + 1];
			
            v = inf[i].pos;
            v[1] -= modelOff;

            // 板の上の足の位置
            dq_wind_forUnity.tkPerpendicularFoot( out h_tkb, h_val0, h_val1, v );
            ground[i] = h_tkb[1];

            // Characters within 16 units of the plank height are snapped onto it with zero
            // vertical speed. Others are marked off, though their m_idx entry still feeds
            // SetBridgeRotationX.
            if (inf[i].pos[1] > ground[i] - 16.0f && inf[i].pos[1] < ground[i] + 16.0f) // 高さ差16まで
            {
				inf[i].pos[1] = (ground[i]) + modelOff;
                inf[i].velo[1] = 0;
                inf[i].on = true;
            }
            else
            {
                inf[i].on = false;
            }
        }

		// Tilt is applied after snapping, so its height shift adds to the snapped height.
		SetBridgeRotationX(bpos, inf, m_idx, num);

        i = 0;
        for (i = 0; i < num; i++)
        {
			if ( ( inf[i].on == false) ||
				 ( inf[i].swing == false ) )
			{
				continue;
			}

            // Only characters snapped on board and swinging push the bridge, scaled by swing_amp.
            Push(m_idx[i], inf[i].swing_amp);
		}
	}
    #endregion

    //-------------------------------------------
    //	吊り橋の動作チェック
    //-------------------------------------------
    public int GetStatus()
	{
		return m_stat;
	}

    //-------------
    // private
    //-------------
    #region Helper
    Quaternion CalculateRot(int index)
    {
        return Conversion.DQ8ToUnityRot(m_born_euler[index]);
    }
    #endregion
    #region コントローラとの接続関連
    void ResetBorn()
    {
        // Covers all BNUM slots and restores only bones still set.
        for (int i = 0; i < m_born.Length; i++)
        {
            if (m_born[i])
            {
                m_born[i].localPosition = m_born_initial_pos[i];
                m_born[i].localRotation = m_born_initial_rot[i];
            }
        }
    }

    void ExcludeControl()
    {
        // With no part held, bones are left as they are.
        if (!m_controlling_parts)
        {
            return;
        }

        ResetBorn();

        for (int i = 0; i < m_born.Length; i++)
        {
            // After this, m_born must be refilled by ResetCtrlFrame before bones can move again.
            m_born[i] = null;
        }

        m_controlling_parts = null;
    }

    void ChangeControl(CMapParts parts)
    {
        ExcludeControl();
        m_controlling_parts = parts;
    }
    #endregion
}
