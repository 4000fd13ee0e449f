/*
 * Unity component that holds an inspector-assigned array of shader references.
 */
using UnityEngine;

public class DependentShaders : MonoBehaviour
{
    public Shader[] shaders;
}
