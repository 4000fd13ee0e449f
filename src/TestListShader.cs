/*
 * Scriptable asset that lists shader entries and flattens them into a plain Shader array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TestListShader : ScriptableObject
{
    public ShaderAsset[] shaderAssets;

    /// <summary>
    /// Returns null when no list is assigned and skips entries whose shader is null, so three
    /// entries with one empty shader yield a two-element array.
    /// </summary>
    public Shader[] ToArray()
    {
        if (shaderAssets == null)
        {
            return null;
        }
        List<Shader> list = new List<Shader>(shaderAssets.Length);
        for (int i = 0; i < shaderAssets.Length; i++)
        {
            if (shaderAssets[i].shader != null)
            {
                list.Add(shaderAssets[i].shader);
            }
        }
        return list.ToArray();
    }

    [Serializable]
    public class ShaderAsset
    {
        public Shader shader;
        public int count;
    }
}
