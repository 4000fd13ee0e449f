/*
 * Records field-menu command choices on a stack while also raising virtual pad button requests.
 * Init registers the single static instance and creates the stack, Reset empties it, and Term
 * clears the instance and drops the stack. Each Send call sets one or two button requests on the
 * main pad controller; the OK, PTALKDECIDE and character-change sends also push a
 * RecordMenuCommand built from an MCParam and return its unique ID. Cancel and remove sends pop
 * the top entry, either unconditionally or only when its ID matches. RecordMenuCommand numbers
 * entries from one shared static counter.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

public class FieldMenuCommand : MenuCommandBase
{
	// =====================================================================
	// Constant
	// ========================================================================

	private const int ParamTop = 4;

	// =====================================================================
	// Structure & Enum
	// ========================================================================

	/// <summary>
	/// メニューコマンドのタイプ
	/// </summary>
	public enum MCType : int {
		Command,            //!< コマンド
		Action,             //!< アクション
		TransferAction,     //!< 譲渡アクション
		TalkAction,         //!< トークコマンド
	}
	/// <summary>
	/// A tagged union in struct form: type says which one of the four command payloads is
	/// meaningful.
	/// </summary>
	public struct MCParam {
		public MCType type;				//!< (rw) MCType型

		public MCCommand command;           //!< (rw) 各コマンド情報
        public MCAction actionCmd;          //!< (rw) アクションコマンド情報
		public MCTransferAction transferActionCmd;		//!< (rw) 譲渡アクションコマンド情報
        public MCTalkAction talkActionCmd;  //!< (rw) トークアクションコマンド情報

		/// <summary>
		/// Copies the type and only the matching payload; the other payload fields of setParam keep
		/// whatever they held. An unlisted type value copies just the type.
		/// </summary>
		public void CopyTo( ref MCParam setParam ) {
			setParam.type = type;

			switch( setParam.type ) {
			case MCType.Command:		setParam.command = command;	break;
            case MCType.Action:			setParam.actionCmd = actionCmd;	break;
			case MCType.TransferAction:	setParam.transferActionCmd = transferActionCmd;	break;
            case MCType.TalkAction:     setParam.talkActionCmd = talkActionCmd; break;
			}
		}
	}

	public struct MCCommand {
        public Main mainCmd;                    //!< (rw) メインコマンドタイプ
        public int fromOrderIndex;              //!< (rw) メインコマンドでの指差しインデックス値
	}

    public struct MCAction {
        public Main mainCmd;                    //!< (rw) メインコマンドタイプ
        public int fromOrderIndex;              //!< (rw) メインコマンドでの指差しインデックス値

        public Sub subCmd;                      //!< (rw) サブコマンドタイプ
        public int objectIndex;							//!< (rw) 対象キャラクタのパーティ内でのインデックス値
        public ListPageData listPageData;		//!< (rw) 対象のアイテム等のリストデータ構造体
        public int logicalPageNo;                   //!< (rw) 対象のアイテム等のリストページ内論理ページ番号
        public int selectIndex;                 //!< (rw) 対象のアイテム等のリストページ内選択インデックス値

        public int toOrderIndex;                //!< (rw) サブコマンドでの指差しインデックス値
    }

	public struct MCTalkAction {
        public Main mainCmd;                    //!< (rw) メインコマンドタイプ
        public int toTalkOrderIndex;						//!< (rw) トークコマンドでの指差しインデックス値
	}

	public struct MCTransferAction {
        public Main mainCmd;                    //!< (rw) メインコマンドタイプ
        public int fromOrderIndex;              //!< (rw) メインコマンドでの指差しインデックス値

        public Sub subCmd;                      //!< (rw) サブコマンドタイプ
        public int objectIndex;							//!< (rw) 対象キャラクタのパーティ内でのインデックス値
        public ListPageData listPageData;		//!< (rw) 対象のアイテム等のリストデータ構造体
        public int logicalPageNo;                   //!< (rw) 対象のアイテム等のリストページ内論理ページ番号
        public int selectIndex;                 //!< (rw) 対象のアイテム等のリストページ内選択インデックス値

        public int toOrderIndex;                //!< (rw) サブコマンドでの指差しインデックス値

        public int dstObjectIndex;                             //!< (rw) 譲渡先のパーティ内でのインデックス値
        public ListPageData dstListPageData;                		//!< (rw) 譲渡先の選択アイテム等のリストデータ構造体
        public int dstLogicalPageNo;                                //!< (rw) 譲渡先の選択アイテム等のリストページ内論理ページ番号
        public int dstSelectIndex;                              //!< (rw) 譲渡先の選択アイテム等のリストページ内選択インデックス値
	}

	/// <summary>
	/// メインコマンドのタイプ	dq_main.DQ_MAIN_COMMAND
	/// </summary>
	public enum Main {
		None,       //!< 未指定	//TYP_NONE,

		Tool,       //!< どうぐ	//TYP_DOUGU,
		Magic,      //!< じゅもん	//TYP_MAGIC,
		Status,     //!< つよさ	//TYP_STATUS,
        Misc,       //!< そのた	//TYP_OTHER,
		HpFull,     //!< 元気回復//TYP_FULLHP,
		TalkParty,  //!< しゅうごう//TYP_RENG,
		Tactics,    //!< さくせん情報//TYP_TACTICS_INFO,
		Record,     //!< けんぶん録//TYP_KENBUNROKU,
		Suspend,    //!< 中断		//TYP_SUSPEND,
        AlchemyPot, //!< あくまのつぼ	//TYP_AKUMONOTSUBO
        Equipment,  //!< そうび（日替わりカワラバン）		//TYP_SOUBI
        SkillDivideUp,  //!< 種業再配分（日替わりカワラバン）		//TYP_SHUUGYOUSAIHAIBUN
        Setting,    //!< せってい		//dq_main.TYPE_SETTING
	}

	/// <summary>
	/// メインコマンドのサブタイプ(使用時等)
	/// </summary>
	public enum Sub {
		None,       //!< 未指定			//ACT_NONE
        Use,        //!< 使う			//ACT_MAIN_USE
        Transfer,   //!< 譲渡			//ACT_MAIN_TRANSFER
        Equip,      //!< そうび			//ACT_MAIN_EQUIP
        Remove,     //!< はずす			//ACT_MAIN_REMOVE
        Discard,    //!< すてる			//ACT_MAIN_DISCARD
        Through,    //!< 統合
        Dispose,    //!< 破棄
        Sort,       //!< 整頓
        TransferDone, //!< 譲渡完了
	}

	// =====================================================================
	// Field
	// ========================================================================

	private static FieldMenuCommand	instance = null;

	/// <summary>
	/// Most recent choice on top. It is created in Init and nulled in Term, so push, pop and Reset
	/// need Init first.
	/// </summary>
	protected Stack<RecordMenuCommand> menuCommandStack;

	// =====================================================================
	// Function
	// ========================================================================

	public	FieldMenuCommand() {}


	/// <summary>
	/// Get the instance.
	/// </summary>
	public static FieldMenuCommand Get() {
		return instance;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		// Only the first Init claims the static instance; a second one logs a warning but still
		// replaces its own stack.
		if( instance == null )
			instance = this;
		else
			UIDebug.LogWarning( "FieldMenuCommand instance is exist." );

		menuCommandStack = new Stack<RecordMenuCommand>();
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void Reset() {
		menuCommandStack.Clear();
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public void Term() {
		// Clearing instance lets a later Init register again.
		instance = null;

		menuCommandStack.Clear();
		menuCommandStack = null;
	}


	#region Record

    /// <summary>
    /// コマンド情報を保存
    /// </summary>
    /// <returns>uniqueID</returns>
    private int PushMenuCommand(ref MCParam setParam) {
        // The constructor takes the next ID from the shared counter and copies the parameters, so
        // the returned ID matches the pushed entry.
        RecordMenuCommand newMenuCommand = new RecordMenuCommand(ref setParam);
        menuCommandStack.Push( newMenuCommand );
        return newMenuCommand.uniqueId;
    }

    /// <summary>
    /// コマンド情報を削除
    /// </summary>
    private void PopMenuCommand(int deleteId = 0) {
		// Pops only in two cases: deleteId is 0, or it equals the top entry's ID. For example,
		// with the top ID 7, deleteId 5 leaves the stack unchanged without a warning.
		bool isDel = false;

        if( menuCommandStack.Count >= 1 ) {
            if( deleteId != 0 ) {
                RecordMenuCommand top = menuCommandStack.Peek();
                if( top.uniqueId == deleteId ) {
                    isDel = true;
                }
            }
            else {
                isDel = true;
            }
        }
        else {
            // An empty stack only logs; nothing is popped.
            UIDebug.LogWarning( "PopMenuCommand:MenuCommandStack is null." );
        }

        if( isDel == true ) {
            menuCommandStack.Pop();
        }
    }

	/// <summary>
	/// コマンド情報をPEEK(上書きで)
	/// </summary>
    private void PeekMenuCommand(ref RecordMenuCommand tmp) {
		// Hands back the top reference itself, not a copy, so changes through tmp reach the stored
		// entry.
		if( menuCommandStack.Count >= 1 ) {
			tmp = menuCommandStack.Peek();
		}
		else {
			tmp = null;
		}
    }

    /// <summary>
    /// 現在のスタック数を取得
    /// </summary>
	public int GetStackNum() {
		// -1 means the stack does not exist (before Init or after Term); 0 means it exists but is
		// empty.
		int result = -1;
		if (menuCommandStack != null) {
			result = menuCommandStack.Count;
		}
        return result;
    }

    /// <summary>
    /// 次のuniqueIdを取得
    /// </summary>
	public int GetNextUniqueId() {
		// This is the ID the next pushed entry will get, since the counter moves only when an
		// entry is created.
		return RecordMenuCommand.GetUniqueIdCounter();
	}
    /// <summary>
    /// メニューコマンド(スタック)の先頭の値を取得
    /// </summary>
    public void GetCurrentCommand( ref RecordMenuCommand tmp ) {
        PeekMenuCommand( ref tmp );
        // The caller must only ask when at least one command is recorded.
        Debug.AssertMsg( tmp != null, "MenuCommandStack is null." );
    }


    public class RecordMenuCommand {

        /// <summary>
        /// Shared by all instances and starting at 1, so no issued ID is 0, the value
        /// PopMenuCommand treats as pop-anything.
        /// </summary>
        private static int idCounter = 1;

        public int uniqueId { get;private set; }

        public MCParam param;
        
        public RecordMenuCommand() {
            // -1 marks an entry made without parameters; it is never a counter value.
            uniqueId = -1;
        }

        public RecordMenuCommand(ref MCParam setParam) {
            uniqueId = idCounter;
            idCounter++;
            // Copies the payload into this entry's own param, so later edits to the caller's
            // struct do not change the record.
            setParam.CopyTo( ref param );
        }

        public static int GetUniqueIdCounter() {
            return idCounter;
        }
    }
	#endregion

	#region Action

	/// <summary>
	/// メニューコマンドを削除
	/// </summary>
    public void SendRemoveCommand( int delId = 0 ) {
		PopMenuCommand( delId );
    }

    public void SetBtnCmd( int padDefBtn ) {
        mloop.GetMainPadCtrl().SetBtnRequest( padDefBtn, true );
    }

    /// <summary>
    /// ボタン：OK
    /// </summary>
    public int SendBtnCmdOK2( ref MCParam setParam ) {
        // Raises the pad request first and then records the choice; the returned ID can be passed
        // later to the cancel or remove sends.
        mloop.GetMainPadCtrl().SetBtnRequest( 49, true );

        return PushMenuCommand( ref setParam );
    }

    /// <summary>
    /// ボタン：キャンセル
    /// </summary>
	public void SendBtnCmdCancel2( int delId ) {
        mloop.GetMainPadCtrl().SetBtnRequest( 50, true );
        // A delId of 0 pops whatever is on top; any other value pops only its own entry.
        PopMenuCommand( delId );
    }

	public int SendChangeCharacter( ref MCParam setParam ) {
		mloop.GetMainPadCtrl().SetBtnRequest( 54, true );
		mloop.GetMainPadCtrl().SetBtnRequest( 1005, true );

        // Replaces the top entry rather than stacking: the current record is removed
        // unconditionally before the new one is pushed.
        PopMenuCommand( 0 );
		return PushMenuCommand( ref setParam );
	}

    
    public void SendChangeHukuroCommand() {
        CMenuPartsCtrlIF menuPartsCtrl = dq_menu.GetMenuCtrlIF();
        // Works only on the menu-parts controller's active key and leaves the command stack alone.
        menuPartsCtrl.SetActiveKey("k_fld_item_hukurocmd_select", true);
    }




	/// <summary>
	/// ボタン：PTALKDECIDE（カワラバンのトークに使用）
	/// </summary>
	public int SendBtnCmdPTALKDECIDE( ref MCParam setParam ) {

		mloop.GetMainPadCtrl().SetBtnRequest( 41, true );

		return PushMenuCommand( ref setParam );
	}

    /// <summary>
    /// 登録せずにボタンを押させる（ボタンガイド処理専用）
    /// </summary>
    public void SendBtnCmdOK2() {
        // Same button request as the OK overload above, with no stack entry and no ID.
        mloop.GetMainPadCtrl().SetBtnRequest( 49, true );
    }

    /// <summary>
    /// 登録せずにボタンを押させる（ボタンガイド処理専用）
    /// </summary>
    public void SendBtnCmdCancel2() {
        mloop.GetMainPadCtrl().SetBtnRequest( 50, true );
    }

	#endregion
}
