/*
 * Unity component that exposes a serialized array of shader references.
 */
using UnityEngine;

public class TestShaders : MonoBehaviour
{
    public Shader[] shaders;
}
