// メニューパーツのパレットの色の添え字（赤・緑・青・α）
// Index of a colour in a menu part's pallet: red, green, blue, alpha.
public enum eMENU_COLOR_ID
{
	MENU_COLID_BGN,
	MENU_COLID_GRE,
	MENU_COLID_BLU,
	MENU_COLID_ALP,
}
