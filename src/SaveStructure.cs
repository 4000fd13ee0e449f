/*
 * Defines serializable save-data records: map flag bit arrays, a clamped casino coin count,
 * fused-item exchange counters with a cycling progress index, UI option values, a used gift-code
 * table and clamped lasting item effects. Each record has Initialize or ZeroClear to reset it and
 * CopyTo to copy its values into an existing instance. CopyTo writes through the target's own
 * arrays and setters, so the same limits apply to the copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// ゲーム全体で使用する構造体のC#定義をまとめている　（主にセーブデータ周り）

/// <summary>
/// イベントフラグ
/// </summary>
[System.Serializable]
public class MAP_FLAG_INFO : CppClass
{
	public const int MAPFLAG_ONOFF_NUM = 16;
	public const int MAPFLAG_DROPITEM_NUM = 64;
	public const int MAPFLAG_NAVIMAP_NUM = 16;

	public uint[] PartsOnOffFlag = new uint[4];			/// NPC＆マップパーツオンオフフラグ
	public uint[] drop_iflag = new uint[16];
	public uint[] navi_map_flag = new uint[4];
	public uint[] wmap_bit_data = new uint[20];
	public uint[] padding_2 = new uint[12];
	public uint[] area_cord = new uint[8];

	public MAP_FLAG_INFO()
	{
	}

	public void ZeroClear()
	{
		// Every array, padding_2 included, goes through Conversion.ZeroClear.
		Conversion.ZeroClear(PartsOnOffFlag);
		Conversion.ZeroClear(drop_iflag);
		Conversion.ZeroClear(navi_map_flag);
		Conversion.ZeroClear(wmap_bit_data);
		Conversion.ZeroClear(padding_2);
		Conversion.ZeroClear(area_cord);
	}
	/// <summary>
	/// Copies into the target's existing arrays, so other's arrays must be at least as long as
	/// these; the target keeps its own array instances.
	/// </summary>
	public void CopyTo(MAP_FLAG_INFO other)
	{
		PartsOnOffFlag.CopyTo(other.PartsOnOffFlag, 0);
		drop_iflag.CopyTo(other.drop_iflag, 0);
		navi_map_flag.CopyTo(other.navi_map_flag, 0);
		wmap_bit_data.CopyTo(other.wmap_bit_data, 0);
		padding_2.CopyTo(other.padding_2, 0);
		area_cord.CopyTo(other.area_cord, 0);
	}


}





[System.Serializable]
public class CASINO_SAVE_DATA
{
	private int coin;




	public int Coin
	{
		// コインの取得
		get
		{
			return coin;
		}
		// コインの設定
		set
		{
			int ival = value;


			// Coin is clamped to 0..99999999: setting 100000005 stores 99999999 and setting -5
			// stores 0.
			if (ival > 99999999)
			{
				ival = 99999999;
			}

			if (ival < 0)
			{
				ival = 0;
			}

			coin = ival;
		}
	}
	public CASINO_SAVE_DATA()
	{
		Initialize();
	}

	public void Initialize()
	{
		coin = 0;
	}
	public void CopyTo(CASINO_SAVE_DATA other)
	{
		other.Coin = Coin;
	}

}


/// <summary>
/// 合成アイテム消費
/// </summary>
[System.Serializable]
public class CFUSION_ITEM_SELL
{
	private byte progress;
	private ushort[] exchange_num = new ushort[16];



	/// <summary>
	/// Steps progress and wraps it to 0 once it reaches lim; with lim 3 the values run 0, 1, 2, 0,
	/// and a lim of 1 or less always leaves progress at 0.
	/// </summary>
	public void AddProgress( int lim)
	{
		++progress;
		if( lim <= progress){
			progress = 0;
		}
	}
	public byte GetProgress()
	{
		return progress;
	}

	public int GetExchangeNum()
	{
		// Reads the counter for the current progress value, so progress must stay below the 16
		// entries of exchange_num.
		return exchange_num[progress];
	}
	/// <summary>
	/// prog indexes exchange_num directly, so it must be 0..15.
	/// </summary>
	public void AddExchangeNum(int prog)
	{
		// 100 未満の場合のみ加算
		if(exchange_num[prog]<100){
			++exchange_num[prog];
		}
	}


	public void Initialize()
	{
		Conversion.ZeroClear(exchange_num);
		progress = 0;
	}
	public void CopyTo(CFUSION_ITEM_SELL other)
	{
		exchange_num.CopyTo(other.exchange_num,0);
		other.progress = progress;
	}

}


[System.Serializable]
public class CUiOption
{
    private int m_controlPanel;
    private int m_virtualPadSize;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CUiOption()
    {
        Initialize();
    }

    /// <summary>
    /// コントロールパネル
    /// 0: 左右どちらでも選択、1: 右選択、2: 左選択
    /// </summary>
    public int ControlPanel
    {
        get
        {
            return m_controlPanel;
        }

        set
        {
            m_controlPanel = value;
        }
    }

    /// <summary>
    /// バーチャルパッドのサイズ
    /// </summary>
    public int PadSize
    {
        get
        {
            return m_virtualPadSize;
        }

        set
        {
            m_virtualPadSize = value;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        m_controlPanel = 1; // ノーマルコントロール(右選択)
        m_virtualPadSize = 0;
    }
	public void CopyTo(CUiOption other)
	{
        other.ControlPanel = ControlPanel;
        other.PadSize = PadSize;
    }
}
/// <summary>
/// プレゼントコード使用履歴（重複は別IDなので）
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlRoot("CUsedPresentCode")]
public class CUsedPresentCode : CppClass
{
	/// ねんのため500回分用意しておく（たぶんそんなに使えないと思うが、、、）
	char[] m_code = new char[500];

	/// アクセサ
	public char[] Code { get { return m_code; } }

	/// <summary>
	/// Marks entry num as used by storing 1 and returns true only the first time; an entry already
	/// set returns false, so a second use of the same number is refused. num must be 0..499.
	/// </summary>
	public bool Set(int num)
	{
		if (Code[num] == 0)
		{
			// コードを保存
			Code[num] = (char)1;
			return true;
		}
		return false;
	}

	public void CopyTo(CUsedPresentCode other)
	{
		Code.CopyTo(other.Code, 0);
	}

	public void Initialize( ){
			for( int i = 0; i < Code.Length; i++ ){
					Code[i] = (char)0;
			}
	}
}



/// <summary>
/// 持続する道具の効果を保存しておく
/// </summary>
[System.Serializable]
public class CPersistItem : CppClass {
		int m_genkiEX;		/// げんきの効果
		int m_genkiGold;

		int m_toherosu;		/// トヘロスの効果
		int m_shinobi;		/// しのびあし
		int m_seisui;		/// せいすいの効果
		int m_superSeisui;	/// スーパーせいすいの効果

		public CPersistItem()
		{
		}

		static int Renge(int min, int value, int max)
		{
			// Clamps value into min..max: Renge(0, 12, 10) gives 10 and Renge(0, -3, 255) gives 0.
			return value < min ? min : max < value ? max : value;
		}

		public int Genki {
				get { return m_genkiEX; }
				// Genki is kept within 0..10, and the other effects within 0..255.
				set { m_genkiEX = Renge(0,value,10 ); }
		}
		public int Toherosu {
				get { return m_toherosu; }
				set { m_toherosu= Renge(0,value,255  ); }
		}
		public int Shinobi {
				get{ return m_shinobi; }
				set{ m_shinobi = Renge(0,value,255 ); }
		}
		public int Seisui {
				get{ return m_seisui; }
				set{ m_seisui = Renge(0,value,255); }
		}
		public int SuperSeisui {
				get{ return m_superSeisui; }
				set{ m_superSeisui = Renge(0,value,255);}
		}


		public void Initialize()
		{
			Genki = 0;
			Toherosu = 0;
			Shinobi = 0;
			Seisui = 0;
			SuperSeisui = 0;
		}
		/// <summary>
		/// Goes through the target's setters, so copied values are clamped again.
		/// </summary>
		public void CopyTo(CPersistItem other)
		{
			other.Genki = Genki;
			other.Toherosu = Toherosu;

	
			other.Shinobi = Shinobi;
			other.Seisui = Seisui;
			other.SuperSeisui = SuperSeisui;
		}
}
