// 循環リストの1ページ（物理パネル）
// One page (physical panel) of a circular list; NGUICircularListManager turns them in order.
using UnityEngine;

public class NGUICircularPage : MonoBehaviour
{
}
