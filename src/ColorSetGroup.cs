// 色をまとめて変える部品の組（PrefabChildTagが持つ）
// A set of widgets coloured together; PrefabChildTag lists them.
using UnityEngine;

public class ColorSetGroup : MonoBehaviour
{
}
