/*
 * Loads prefabs named in a list from the asset bundle manager's "prefabs" bundle when this object
 * wakes. Each copy is made under this transform, set active or inactive by one flag, and added to
 * the prefabs list. Nothing loads without a bundle manager or with an empty name list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PrefabFromBundle : MonoBehaviour
{
    public bool isActiveInAwake = false;
    public List<string> prefabNames;

    public List<GameObject> prefabs;

    void Awake()
    {
        if (!AssetBundleManager.Instance)
            return;
        if (prefabNames.Count < 1)
            return;

        for (int i = 0; i < prefabNames.Count; ++i)
        {
            GameObject LoadedBundleObj = AssetBundleManager.Instance.CreateManagedObjByName(prefabNames[i], "prefabs", transform);
            // Every loaded object gets the same active state from isActiveInAwake.
            LoadedBundleObj.SetActive(isActiveInAwake);
            prefabs.Add(LoadedBundleObj);
        }
    }
}
