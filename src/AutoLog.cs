/*
 * Declares AutoLog, a MonoBehaviour with no members of its own.
 */
using UnityEngine;
using IO = System.IO;

public class AutoLog : MonoBehaviour
{
}
