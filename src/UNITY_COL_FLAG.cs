// Collision layers a check looks at, as Unity layer bits (scene characters' user collision is layer 22).
[System.Flags]
public enum UNITY_COL_FLAG
{
	Map = 1 << 20,
	Tree = 1 << 21,
	SceneCharaAll = 1 << 22,
	PlaceShip = 1 << 23,
}
