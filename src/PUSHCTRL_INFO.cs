using UnityEngine;


//  プレイヤーが動かせるオブジェクトの情報
public class PUSHCTRL_INFO
{
    public	int					mode;			//	モード
	public	PUSHPARTS_OBJECTINFO info;			//	基本情報
	public	CMapParts 			parts;			//	パーツ本体(地面とHit判定した瞬間のみNULLでない)
	public	CCharacter2 		chara;			//	キャラ(主人公)
	public	Vector3 			pos_nextpos;	//	次の位置
	public	Vector3 			pos_dir;		//	主人公からoneまでのベクトル
	public	Vector3 			pos_relation;	//	モデルのposと、乱数処理を考慮したposとの差
	public	Vector3 			pos_range;		//	たまのオフセットを座標に加えてから、あとから、posをたまの初期位置に戻すかの判定
	public	Vector3 			chr_start;		//	カメラ補正用の、初めの位置
	public	SND_ID  			snd_id;			//	オブジェクトのSnd_id
	public	int					snd_se_no;		//	プレイヤーのwalk_se_id
	public	float				rot_start;		//	主人公の初めの位置
	public	int					push_type;	//外から渡されたowne情報のうち、ONEかどうか
	public	Vector3 			chr_to_obj_pos;		//	主人公からオブジェクトまでのベクトル
	public	Vector3 			chr_to_obj_dir;		//	chr_to_obj_posをnormalizeした値
	public	float				chr_rad;		//	主人公の半径
	public	float				obj_rad;			//	オブジェクトの半径(put_*anglesでのみ使用)
}
