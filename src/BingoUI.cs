/*
 * Builds and updates the bingo card screen: a 5×5 card of number tiles, a column of history tiles
 * for drawn numbers, the drawn-number pop-up, pulsing highlights, and the bet and start buttons.
 * InitBingoTiles fills and shuffles the card and creates its tiles. FlipTile marks a drawn number
 * as hit by laying a half-transparent cover over it. GetReachNum and GetBingoNum then scan the hit
 * flags of the five columns, five rows and two diagonals. Covered cells on near-complete lines get
 * a glow tile, which Update pulses every frame along with the emphasis markers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BingoUI : MonoBehaviour
{
    /// <summary>
    /// Stored by value in an array, so fields are changed through bingoTiles[i] directly; changing
    /// a local copy would leave the array untouched.
    /// </summary>
    private struct BingoTile
    {
        public int number;
        public bool hit_flg;
        public GameObject main_tile;
        public GameObject flipped_tile;
        public GameObject glow_tile;
    }

    private enum eListIndex
    {
        Text_Label01		= 0,	// ビンゴ スタートボタンを押してください
        Text_Label02		= 1,	// コイン
        Text_LabelPoint01	= 2,	// 点
        Text_LabelPoint02	= 3,	// 点
        Text_Start		= 4,	// スタート
        Text_Down			= 5,	// ベット
        Text_Up			= 6,	// ベット
        Text_Label03		= 7,	// BET:
        Text_Bet			= 8,	// BET値

    }

    public PrefabTag _prefabTag;
    
	public GameObject	_upBtn;
    public GameObject   _downBtn;
    public GameObject   _startBtn;

    public GameObject flippedPrefab;
    public GameObject glowPrefab;

    /// <summary>
    /// Only entries from index 3 upward are positioned by ShowEmphasis.
    /// </summary>
    public GameObject[] emphasis = new GameObject[10];							// 画面内強調

    /// <summary>
    /// Indexed by tile number minus one, so numbers 1 to 24 map to entries 0 to 23.
    /// </summary>
    public GameObject[] tilePrefabs = new GameObject[24];

    private LabelMsgDictionary _labelMsgDic = new LabelMsgDictionary();

    private GameObject[] historyTiles = new GameObject[10];
    private GameObject hitNumber;
    private GameObject hitNumberBG;
    private GameObject hitNumberNum;

    /// <summary>
    /// Index i is column i / 5 and row i % 5. Index 12 is the free center cell.
    /// </summary>
    private BingoTile[] bingoTiles = new BingoTile[25];


    public void EnableButtons()
    {
        foreach (var btn in EachButtons())SetEnableButton(btn, true);
    }

    public void DisableButtons()
    {
        foreach (var btn in EachButtons()) SetEnableButton(btn, false);
    }

    public void SetButtonsColliderEnabled(bool enable)
    {
        foreach (var btn in EachButtons()) SetEnableButtonCollider(btn, enable);
    }

    /// <summary>
    /// Start and down are usable only when a bet is placed. Up is usable only if raising the bet by
    /// 5 stays within both the player's coins and the machine maximum. Example with coin 100 and
    /// bet_max 50: bet 45 allows up (45 + 5 = 50), but bet 50 does not (50 + 5 = 55).
    /// </summary>
    public void SetButtonsEnabledFromBetValue(int bet)
    {
        if (bet == 0)
        {
            SetEnableButton(_startBtn, false);
            SetEnableButtonCollider(_startBtn, false);

            SetEnableButton(_downBtn, false);
            SetEnableButtonCollider(_downBtn, false);
        }
        else
        {
            SetEnableButton(_startBtn, true);
            SetEnableButtonCollider(_startBtn, true);

            SetEnableButton(_downBtn, true);
            SetEnableButtonCollider(_downBtn, true);
        }

        if (bet + 5 <= CasinoCommon.Coin && 
                bet + 5 <= BingoMachine.Instance.bet_max)
        {
            SetEnableButton(_upBtn, true);
            SetEnableButtonCollider(_upBtn, true);
        }
        else
        {
            SetEnableButton(_upBtn, false);
            SetEnableButtonCollider(_upBtn, false);
        }
    }

    /// <summary>
    /// Only tints the first sliced sprite and label in the button's children, white or gray.
    /// Whether the button takes clicks is set separately by SetEnableButtonCollider, so a button
    /// can look enabled yet ignore clicks.
    /// </summary>
    private void SetEnableButton(GameObject btn, bool enable)
    {
        Color col;
        if (enable)
        {
            col = Color.white;
        }
        else
        {
            col = Color.gray;
        }

        btn.transform.GetComponentInChildren<UISlicedSprite>().color = col;
        btn.GetComponentInChildren<UILabel>().color = col;
    }

    private void SetEnableButtonCollider(GameObject btn, bool enable)
    {
        btn.collider.enabled = enable;
    }

    private IEnumerable<GameObject> EachButtons()
    {
        yield return _upBtn;
        yield return _downBtn;
        yield return _startBtn;
    }

    //****************************************************************
    public void ClearHistoryTiles()
    {
        for (int i=0; i<historyTiles.Length; i++) Destroy(historyTiles[i]);
    }

    /// <summary>
    /// Slot _Index sits at y = 341 − 30·_Index, so slot 0 is at 341 and slot 9 at 71. Any tile
    /// already in the slot is destroyed first. _Number must be 1 to 24 to pick a prefab.
    /// </summary>
    public void CreateHistoryTile(int _Index, int _Number)
    {
        Debug.Log("CreateHistoryTile " + _Index + " " + _Number);

        Destroy(historyTiles[_Index]);

        Vector3 pos = new Vector3(168, 341f - _Index * 30f, 595);
		Quaternion rot = Quaternion.Euler(new Vector3(0, 180, 0));
		Vector3 scl = new Vector3(1.0f, 1.0f, 1.0f);
            
		historyTiles[_Index] = (GameObject)Instantiate(tilePrefabs[_Number-1], pos, Quaternion.identity);
		// Parenting after Instantiate keeps the world position passed in. Rotation and scale are
		// then set relative to this object.
		historyTiles[_Index].transform.parent = this.transform;
		historyTiles[_Index].transform.localRotation = rot;
		historyTiles[_Index].transform.localScale = scl;
		historyTiles[_Index].layer = LayerMask.NameToLayer("GUI");
    }

	public void ShowEmphasis()
	{
		// Scale pulses between 0.58 and 0.62.
		float scale = 0.6f + Mathf.Sin( 8.0f * Time.time ) * 0.02f;				// ビンゴ画面脈動
		Vector3 scl = new Vector3( scale, scale,  1.0f );
		int lotteryCount = BingoMachine.Instance.lottery_cnt;
		
		for( int i=3; i<emphasis.Length; i++ )
		{
			Vector3 pos = new Vector3( 0.0f, 0.0f, 0.0f );
			
			// Only the marker whose index equals the lottery count is placed on screen at x 224;
			// the others are parked at x 700. y steps down 31.2 per index, so index 3 sits at
			// 253.4.
			pos[0] = (i==lotteryCount ? 224 : 700);
			pos[1] = 347 - i * 31.2f;
			
			emphasis[i].transform.localPosition = pos;
			emphasis[i].transform.localScale    = scl;
		}
	}

    public void StartShowHitNumber(int _HitNumber)
    {
        Debug.Log("StartShowHitNumber " + _HitNumber);

        // The number picks one of five tweens: 7 gives index 1 and 10 gives index 4.
        int index = (_HitNumber - 1) % 5;
        UITweener[] tweenerList = hitNumber.GetComponent<PrefabTag>().tweenList;
        tweenerList[index].Reset();
        tweenerList[index].Play(true);

        hitNumber.animation.Play();

        hitNumberNum.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
        // Sprite names are zero-padded to two digits, so 7 becomes "bng07".
        hitNumberNum.GetComponent<UISprite>().spriteName = "bng" + _HitNumber.ToString("00");
    }

    /// <summary>
    /// Must get the same number as StartShowHitNumber so that the same tween is played in reverse.
    /// </summary>
    public void EndShowHitNumber(int _HitNumber)
    {
        int index = (_HitNumber - 1) % 5;
        UITweener[] tweenerList = hitNumber.GetComponent<PrefabTag>().tweenList;
        tweenerList[index].Play(false);
        hitNumberNum.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
    }

    public void ClearBingoTiles()
    {
        for (int i = 0; i < bingoTiles.Length; ++i)
        {
            Destroy(bingoTiles[i].main_tile);
            bingoTiles[i].main_tile = null;
            Destroy(bingoTiles[i].flipped_tile);
            bingoTiles[i].flipped_tile = null;
            Destroy(bingoTiles[i].glow_tile);
            bingoTiles[i].glow_tile = null;
        }
    }

    public void InitBingoTiles()
    {
        // Numbers 1 to 12 go to cells 0 to 11, and 13 to 24 go to cells 13 to 24. Cell 12 gets 0
        // and starts as hit.
        for (int i = 0; i < bingoTiles.Length; ++i)
        {
            if (i < 12)
            {
                bingoTiles[i].number = i + 1;
                bingoTiles[i].hit_flg = false;
            }
            else if (i == 12)
            {
                bingoTiles[i].number = 0;
                bingoTiles[i].hit_flg = true;
            }
            else
            {
                bingoTiles[i].number = i;
                bingoTiles[i].hit_flg = false;
            }
        }

        // ShuffleTile only swaps within a column, so column 0 always holds 1–5, column 1 holds
        // 6–10, and so on.
        ShuffleTile();

        Vector3 base_pos = new Vector3(-90f, -145f, 595);
        Vector3 offset_pos = new Vector3(44.5f, 44.75f, 1);
        Vector3 scl = new Vector3(1.45f, 1.5f, 1.0f);

        for (int i = 0; i < bingoTiles.Length; ++i)
        {
            // Example: i = 7 is column 1, row 2, which gives (−90 + 44.5, −145 − 89.5, 595 + 1) =
            // (−45.5, −234.5, 596).
            Vector3 pos = base_pos + Vector3.Scale(new Vector3(i / 5, -(i % 5), 1), offset_pos);

            // The center cell has no number tile; only its cover is created, and without the half
            // transparency that FlipTile applies.
            if (i == 12)
            {                
                bingoTiles[i].flipped_tile = (GameObject)Instantiate( flippedPrefab, pos, Quaternion.Euler( new Vector3( 0, 180, 0 ) ) );
                bingoTiles[i].flipped_tile.transform.parent = this.transform;
                bingoTiles[i].flipped_tile.transform.localScale = new Vector3(-3000, 3000, 1);
                bingoTiles[i].flipped_tile.layer = LayerMask.NameToLayer("GUI");
            }
            else 
            {
                bingoTiles[i].main_tile = (GameObject)Instantiate( tilePrefabs[bingoTiles[i].number-1], pos, Quaternion.Euler( new Vector3( 0, 180, 0 ) ) );
                bingoTiles[i].main_tile.transform.parent = this.transform;
                bingoTiles[i].main_tile.transform.localScale = scl;
                bingoTiles[i].main_tile.layer = LayerMask.NameToLayer("GUI");
            }
        }

        // Cell 12 holds number 0 and already has a cover, so this call only reaffirms its hit
        // flag.
        FlipTile(0);
    }

    /// <summary>
    /// Each column gets 100 random pair swaps, which may pick the same cell twice. Any pair that
    /// touches cell 12 is skipped, so the center keeps 0.
    /// </summary>
    private void ShuffleTile()
    {
        for (int j = 0; j < 5; ++j)
        {
            for (int i = 0; i < 100; ++i)
            {
                int index1 = j*5 + UnityEngine.Random.Range(0, 5);
                int index2 = j*5 + UnityEngine.Random.Range(0, 5);

                if (index1 == 12 || index2 == 12) continue;

                int temp = bingoTiles[index1].number;
                bingoTiles[index1].number = bingoTiles[index2].number;
                bingoTiles[index2].number = temp;
            }
        }
    }

    /// <summary>
    /// Marks the first cell holding _Number as hit. Numbers are unique on the card, so the break
    /// ends the search; a number not on the card changes nothing.
    /// </summary>
    public void FlipTile(int _Number)
    {
        Debug.Log("FlipTile " + _Number);

        for (int i = 0; i < bingoTiles.Length; ++i)
        {
            if (bingoTiles[i].number == _Number)
            {
                bingoTiles[i].hit_flg = true;
                
                // The cover is created once; flipping the same number again keeps the existing
                // one.
                if (!bingoTiles[i].flipped_tile)
                {
                    // The cover sits 1 unit lower in z than the number tile. Its tint alpha is set
                    // to 0.5 so the number shows through.
                    Vector3 pos = bingoTiles[i].main_tile.transform.position - new Vector3(0, 0, 1f);
                    bingoTiles[i].flipped_tile = (GameObject)Instantiate( flippedPrefab, pos, Quaternion.Euler( new Vector3( 0, 180, 0 ) ) );
                    bingoTiles[i].flipped_tile.transform.parent = this.transform;
                    bingoTiles[i].flipped_tile.transform.localScale = new Vector3(-3000, 3000, 1);
                    bingoTiles[i].flipped_tile.layer = LayerMask.NameToLayer("GUI");

                    Color col = bingoTiles[i].flipped_tile.renderer.material.GetColor( "_TintColor" );
                    col.a = 0.5f;
                    bingoTiles[i].flipped_tile.renderer.material.SetColor( "_TintColor", col );
                }
                break;
            }
        }
    }

    public void UpdateBingoTiles()
    {
        // Alpha swings from −0.2 to 0.8, so the glow vanishes for part of each cycle.
        Color col = new Color( 1f, 1f, 1f, Mathf.Sin( 5.0f * Time.time ) * 0.5f + 0.3f );

        for (int i = 0; i < bingoTiles.Length; ++i)
        {
            if (bingoTiles[i].glow_tile)
            {
                bingoTiles[i].glow_tile.renderer.material.SetColor( "_TintColor", col );
            }
        }
    }

    /// <summary>
    /// Requires a cover at _Index; every hit cell has one, from FlipTile or InitBingoTiles. The
    /// glow sits 2 units lower in z and is created only once.
    /// </summary>
    private void HoiminCardFlash(int _Index)
    {
        if (!bingoTiles[_Index].glow_tile)
        {
            Vector3 pos = bingoTiles[_Index].flipped_tile.transform.position - new Vector3(0, 0, 2);
            bingoTiles[_Index].glow_tile = (GameObject)Instantiate( glowPrefab, pos, Quaternion.identity );
            bingoTiles[_Index].glow_tile.transform.parent = this.transform;
            bingoTiles[_Index].glow_tile.transform.localScale = Vector3.one * 1f;
            bingoTiles[_Index].glow_tile.layer = LayerMask.NameToLayer("GUI");

            UIDebug.Log( "HoiminCardFlash: " + _Index );
        }
    }

    /// <summary>
    /// Counts lines with at least four hit cells, so finished lines count too, and adds a glow to
    /// the hit cells of each one. Example: with only the center and cells 10, 11 and 13 hit, column
    /// 2 has four hits and the result is 1. The center is hit from the start, so its row, its
    /// column and both diagonals need only three drawn numbers.
    /// </summary>
    public int GetReachNum()
    {
        int num = 0;
        int hit_num = 0;

        // Check Vertycal
        for (int i = 0; i < 5; ++i)
        {
            hit_num = 0;
            for (int j = 0; j < 5; ++j)
            {
                // i*5+j walks one column, following the layout used in InitBingoTiles.
                if (bingoTiles[i*5+j].hit_flg) hit_num++;
            }

            if (hit_num >= 4)
            {
                num += 1;
                for (int j = 0; j < 5; ++j)
                {
                    if (bingoTiles[i*5+j].hit_flg)
                    {
                        HoiminCardFlash(i*5+j);
                    }
                }
            }
        }

        // Check Horizontal
        for (int i = 0; i < 5; ++i)
        {
            hit_num = 0;
            for (int j = 0; j < 5; ++j)
            {
                // j*5+i walks one row.
                if (bingoTiles[j*5+i].hit_flg) hit_num++;
            }

            if (hit_num >= 4)
            {
                num += 1;
                for (int j = 0; j < 5; ++j)
                {
                    if (bingoTiles[j*5+i].hit_flg)
                    {
                        HoiminCardFlash(i + j*5);
                    }
                }
            }
        }

        // Cells 0, 6, 12, 18 and 24, where column equals row, form one diagonal.
        hit_num = 0;

        if (bingoTiles[0].hit_flg) hit_num++;
        if (bingoTiles[6].hit_flg) hit_num++;
        if (bingoTiles[12].hit_flg) hit_num++;
        if (bingoTiles[18].hit_flg) hit_num++;
        if (bingoTiles[24].hit_flg) hit_num++;

        // Check Diagonal
        if (hit_num >= 4)
        {
            num += 1;
            for (int j = 0; j < 5; ++j)
            {
                if (bingoTiles[j*5+j].hit_flg)
                {
                    HoiminCardFlash(j + j*5);
                }
            }
        }

        // Cells 4, 8, 12, 16 and 20, where column plus row equals 4, form the other diagonal.
        hit_num = 0;

        if (bingoTiles[4].hit_flg) hit_num++;
        if (bingoTiles[8].hit_flg) hit_num++;
        if (bingoTiles[12].hit_flg) hit_num++;        
        if (bingoTiles[16].hit_flg) hit_num++;
        if (bingoTiles[20].hit_flg) hit_num++;

        // Check Diagonal        
        if (hit_num >= 4)
        {
            num += 1;
            for (int j = 0; j < 5; ++j)
            {
                if (bingoTiles[j*5+(4-j)].hit_flg)
                {
                    HoiminCardFlash(4-j + j*5);
                }
            }
        }

        return num;
    }

    /// <summary>
    /// Counts only complete lines, using the same twelve lines as GetReachNum, and adds no glow.
    /// Example: a full column crossed by a full row gives 2.
    /// </summary>
    public int GetBingoNum()
    {
        int num = 0;
        bool[] hit = new bool[25];

        for (int i = 0; i < hit.Length; ++i)
        {
            hit[i] = false;
        }

        // Check Vertycal
        for (int x = 0; x < 5; ++x)
        {
            if (bingoTiles[x*5+0].hit_flg && bingoTiles[x*5+1].hit_flg && bingoTiles[x*5+2].hit_flg && bingoTiles[x*5+3].hit_flg && bingoTiles[x*5+4].hit_flg)
            {
                num += 1;
                for (int y = 0; y < 5; ++y)
                {
                    hit[x*5+y] = true;
                }
            }
        }

        // Check Horizontal
        for (int y = 0; y < 5; ++y)
        {
            if (bingoTiles[0+y].hit_flg && bingoTiles[5+y].hit_flg && bingoTiles[10+y].hit_flg && bingoTiles[15+y].hit_flg && bingoTiles[20+y].hit_flg)
            {
                num += 1;
                for (int x = 0; x < 5; ++x)
                {
                    hit[x*5+y] = true;
                }
            }
        }

        // Check Diagonal
        if ( bingoTiles[ 0 ].hit_flg && 
             bingoTiles[ 6 ].hit_flg && 
             bingoTiles[12 ].hit_flg && 
             bingoTiles[18 ].hit_flg && 
             bingoTiles[24 ].hit_flg) 
        {
            num += 1;
            for (int j = 0; j < 5; ++j)
            {
                hit[j+j*5] = true;
            }
        }

        // Check Diagonal        
        if ( bingoTiles[4 ].hit_flg && 
             bingoTiles[8 ].hit_flg && 
             bingoTiles[12].hit_flg && 
             bingoTiles[16].hit_flg && 
             bingoTiles[20].hit_flg)             
        {
            num += 1;
            for (int j = 0; j < 5; ++j)
            {
                hit[(4-j)+j*5] = true;
            }
        }
        
        return num;
    }
    
    /// <summary>
    /// Both of these are handed to the repeat buttons in Start as IsPlayCountSeFunc. Each reports
    /// whether its button's collider is currently enabled.
    /// </summary>
    bool IsPlayDownBetCoinSe()
    {
        return _downBtn.collider.enabled;
    }
    
    bool IsPlayUpBetCoinSe()
    {
        return _upBtn.collider.enabled;
    }
    
    /// <summary>
    /// Registers every non-null label from the prefab's text list, then lets the dictionary fill
    /// them all at once.
    /// </summary>
    void PrepareLabelMsg()
    {
        foreach(var label in _prefabTag.textList)
        {
            if(label != null) _labelMsgDic.AddLabel(label);
        }

        _labelMsgDic.SetTextAuto();
    }
    
    #region MonoBehaviour methods
    
    void Awake()
    {
        
    }
    	
    void Start()
    {
        // These objects are looked up by name in the scene, so the drawn-number display needs
        // objects with exactly these names. The background and number start fully transparent.
        hitNumber = GameObject.Find( "HitNumber" );
        hitNumberBG = GameObject.Find("HitNumberBG");
        hitNumberNum = GameObject.Find("Number");
        hitNumberBG.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        hitNumberNum.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);

        _upBtn.GetComponent<UIRepeatButton>().IsPlayCountSeFunc = IsPlayUpBetCoinSe;
        _downBtn.GetComponent<UIRepeatButton>().IsPlayCountSeFunc = IsPlayDownBetCoinSe;
        
        PrepareLabelMsg();
    }
    
    void Update()
    {
        UpdateBingoTiles();
    	
        ShowEmphasis();
    }
    
    #endregion
    
}
