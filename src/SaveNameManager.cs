using UnityEngine;

public class SAVE_NAME : CppClass
{
	public	int		mapNo;		// マップＩＤ
	public	string	mapTitle;	// マップ名称
};

public class SAVE_INFO : CppClass
{
	public	int			num;		// セーブ番号
	public	int			mapNo;		// マップＩＤ
	public	string		mapName;	// マップ名称
	public	Vector3		pos;		// ワープ地点の座標
	public	float		rot;		// ワープ地点の向き
};
