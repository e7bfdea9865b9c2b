using SoulEngine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In the global namespace, as Building calls it without importing SoulEngine.
/// </summary>
public static class UnityExtend
{
    public static bool IsExistComponent(this GameObject obj, string type)
    {
        return obj.GetComponent(type) != null;
    }

    public static GameObject CreateGameObjectByPath(string path)
    {
        return Object.Instantiate(SResources.Load(path) as GameObject);
    }

    public static void HideAllChild(Transform tr)
    {
        for (int i = 0; i < tr.childCount; i++)
        {
            tr.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// "rrggbb" in hex, as the skin table writes colours.
    /// </summary>
    public static Color ConvertToColor(string rgb)
    {
        int value = System.Convert.ToInt32(rgb, 16);
        return new Color((value >> 16 & 255) / 255f, (value >> 8 & 255) / 255f, (value & 255) / 255f);
    }

    /// <summary>
    /// The first descendant with this name, searched depth-first.
    /// </summary>
    public static Transform GetChildByName(this Transform tr, string name)
    {
        for (int i = 0; i < tr.childCount; i++)
        {
            Transform child = tr.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            child = child.GetChildByName(name);
            if (child != null)
            {
                return child;
            }
        }
        return null;
    }

    public static Image GetImageByName(this Transform tr, string name)
    {
        return tr.GetChildByName(name).GetComponent<Image>();
    }

    /// <summary>
    /// The yaw of a direction in degrees, 0 to 360: +z gives 0 and +x gives 90.
    /// </summary>
    public static float Angle360(this Vector3 dir)
    {
        float angle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
        return angle < 0 ? angle + 360 : angle;
    }
}
