/*
 * Caches one material per shader name, so post-processing effects reuse materials instead of
 * making new ones; Dispose destroys them all.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    // Quick utility factory to avoid constantly creating and destroying materials in effects
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            // On a cache miss, the shader is looked up by name, and ArgumentException is thrown if
            // it is missing, so nothing is cached for a bad name.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);
                
                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // The name keeps only the text after the last '/', so "Hidden/Post FX/Bloom" gives
                // "PostFX - Bloom". DontSave keeps the material out of saved scenes.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            var enumerator = m_Materials.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var material = enumerator.Current.Value;
                GraphicsUtils.Destroy(material);
            }
            // After clearing, Get builds fresh materials again.
            m_Materials.Clear();
        }
    }
}
