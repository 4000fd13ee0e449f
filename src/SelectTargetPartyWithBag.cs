/*
 * Declares an empty MonoBehaviour base that FieldToolPassCharacterSelect derives from.
 */
using UnityEngine;

public class SelectTargetPartyWithBag : MonoBehaviour {

}
