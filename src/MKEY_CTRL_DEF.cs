/*
 * Plain holder for a name, a Short4 grid_wh value and a MENU_FUNC_TABLE array, all set by the
 * constructor.
 */
using UnityEngine;

public class MKEY_CTRL_DEF{
	public MKEY_CTRL_DEF(string name, Short4 grid_wh, MENU_FUNC_TABLE[] call_fnc){
		this.name = name;
		this.grid_wh = grid_wh;
		this.call_fnc = call_fnc;
	}
	public string name;
	public Short4 grid_wh;
	public MENU_FUNC_TABLE[] call_fnc;
}
