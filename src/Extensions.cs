using System.Globalization;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// The first descendant (inactive ones too) with this name, or null.
    /// </summary>
    public static GameObject FindChild(this GameObject go, string name)
    {
        Transform parent = go.transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject child = parent.GetChild(i).gameObject;
            if (child.name == name)
            {
                return child;
            }
            GameObject found = child.FindChild(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static T FindChild<T>(this GameObject go, string name) where T : Component
    {
        GameObject child = go.FindChild(name);
        return child == null ? null : child.GetComponent<T>();
    }

    public static void SetLayerRecursively(this GameObject go, int layer)
    {
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            go.transform.GetChild(i).gameObject.SetLayerRecursively(layer);
        }
    }

    /// <summary>
    /// Parents t under parent; resetLocal puts it at the parent's origin with no rotation and unit scale.
    /// </summary>
    public static void AttachTo(this Transform t, Transform parent, bool resetLocal)
    {
        t.SetParent(parent, false);
        if (resetLocal)
        {
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Splits the trimmed text and trims each part; empty parts are kept so fields keep their positions.
    /// </summary>
    public static string[] TrimSplit(this string s, char separator)
    {
        string[] parts = s.Trim().Split(separator);
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = parts[i].Trim();
        }
        return parts;
    }

    public static int ToInt(this string s, string msg)
    {
        int value;
        if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            Debug.Log(msg);
            return 0;
        }
        return value;
    }

    public static float ToFloat(this string s, string msg)
    {
        float value;
        if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            Debug.Log(msg);
            return 0;
        }
        return value;
    }
}
