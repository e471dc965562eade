using UnityEngine;

public static class SFun
{
    /// <summary>
    /// The object of that name anywhere below from, inactive ones too; null when there is none.
    /// </summary>
    public static GameObject getChildGameObject(GameObject from, string name)
    {
        foreach (Transform child in from.GetComponentsInChildren<Transform>(true))
        {
            if (child.gameObject != from && child.name == name)
            {
                return child.gameObject;
            }
        }
        return null;
    }
}
