// メニューキーの関数（MENU_FUNC_TABLEに並ぶ）
// A menu key function, as MENU_FUNC_TABLE lists them: it gets the call argument and the parts manager.
public delegate int MKEY_FUNC(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman);
