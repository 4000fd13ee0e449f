/*
 * An empty serializable Unity component with no fields or behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class AlchemyPotCharTabWindow : MonoBehaviour
{
}
