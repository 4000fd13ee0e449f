/*
 * Holds sound environment settings: the body alignment, the auto-port flag and sixteen per-port
 * settings with priorities. Init, called by the constructor, sets the alignment to 64, creates any
 * missing PortSetting objects, resets each one and gives port i priority i, so the default
 * priority order is the port order.
 */
using UnityEngine;


// サウンド環境設定クラス

public class sndSettingInfo : CppClass {
	public class PortSetting {
		public bool		m_disable;
		public int		m_mem_dir;
		public int		m_FixBdSize;			// 0以上に設定した場合は固定BodySizeを行う
		public int		m_BindBdSize;			// アドレスバインド用のバイナダンバイナリサイズ
		public int		m_CommonMemPort;		// 共通して使うメモリを持つ時はここを-1以上にしておいてその番号のものから流用する
		public bool		m_use_ex_port;			// 外部出力ポートを使用する
		public bool		m_use_sq_port;			// シーケンス専用ポートを使用する
		public bool		m_rev_core0;			// リバーブEFFECT-ON CORE0
		public bool		m_rev_core1;			// リバーブEFFECT-ON CORE1
		public int		m_FixBdAdr;			// 固定アドレス確保用
		public int		ex_port_no;
		public int		sq_port_no;

		public PortSetting() {}
		public void Init() {
			m_disable          = false;
			m_mem_dir          = 0;
			m_FixBdSize        = 0;
			m_FixBdAdr         = 0;
			m_BindBdSize       = 0;
			// -1 means this port uses no other port's memory.
			m_CommonMemPort    = -1;

			m_use_ex_port      = false;
			m_use_sq_port      = false;
			m_rev_core0        = false;
			m_rev_core1        = false;

			// -1 means no external or sequence port number is assigned.
			ex_port_no		= -1;
			sq_port_no		= -1;
		}
	}
	public const int PORT_NUM = 16;

	// パブリック
	public int			m_BD_align;

	public bool       m_AutoPortInfo;		// ポートデータを自動生成する
	public PortSetting[]	m_Port		= new PortSetting[ PORT_NUM ];
	public int[]           m_PortPrio	= new int[ PORT_NUM ];

	// パブリックメンバ

	// コンストラクタ
	public sndSettingInfo() {
		Init();
	}
	// 初期化
	public void Init() {
		m_BD_align		= 64;
		m_AutoPortInfo		= false;

		for( int i=0; i<PORT_NUM; i++ ) {
			// Existing PortSetting objects are reused, so calling Init again only resets their
			// values.
			if(m_Port[i] == null) {
				m_Port[i] = new PortSetting();
			}
			m_Port[i].Init();
			m_PortPrio[i]= i;
		}
	}
}	// class sndSettingInfo
