// 基底：プレハブに付けるタグ（ウィンドウが部品を引くための目印）
// Base of the tags put on prefabs, which list the parts a window reaches into.
using UnityEngine;

public class TagBase : MonoBehaviour
{
}
