using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Fills PrefabList and AudioList from Resources by field name: every GameObject field of
/// PrefabList.&lt;Kind&gt; from "Prefabs/&lt;Kind&gt;/&lt;Field&gt;", every AudioClip field of AudioList
/// from "Audio/&lt;Field&gt;". On a root object of the Load scene, so the lists are filled before
/// LoadUI starts. Loading again gives the same result.
/// </summary>
public class AssetLoader : MonoBehaviour
{
    void Awake()
    {
        foreach (Type kind in typeof(PrefabList).GetNestedTypes())
        {
            foreach (FieldInfo field in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(null, Resources.Load<GameObject>("Prefabs/" + kind.Name + "/" + field.Name));
                }
            }
        }
        foreach (FieldInfo field in typeof(AudioList).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(null, Resources.Load<AudioClip>("Audio/" + field.Name));
            }
        }
    }
}
