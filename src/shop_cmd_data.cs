using UnityEngine;

//================================================
// ShopRootのコマンドデータ
//================================================
public static class shop_cmd_data
{

}
