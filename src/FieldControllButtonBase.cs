/*
 * Declares FieldControllButtonBase as an empty class.
 */
using UnityEngine;

public class FieldControllButtonBase{
}
