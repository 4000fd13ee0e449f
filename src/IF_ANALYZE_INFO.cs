/*
 * Stores the current code and two counts for one analysis step.
 */
using UnityEngine;

public class IF_ANALYZE_INFO
{
	public short now_code;      //!< 現在の解析コード
	public short actor_num;     //!< 行動キャラ数
	public short target_num;    //!< 行動対象数
}
