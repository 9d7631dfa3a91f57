using System.IO;
using UnityEngine;

/// <summary>
/// Answers asset requests by bundle and asset name. No bundles are built, so an asset is read
/// from Resources at "bundleName/assetName" without the file extension, e.g. ("stagedata.txt",
/// "text") reads Resources "text/stagedata".
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    private static AssetBundleManager instance;
    public static AssetBundleManager Instance => instance;

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public T GetResourceByName<T>(string assetName, string bundleName) where T : Object
    {
        return Resources.Load<T>(bundleName + "/" + Path.GetFileNameWithoutExtension(assetName));
    }

    /// <summary>
    /// Makes a copy of the named prefab under parent.
    /// </summary>
    public GameObject CreateManagedObjByName(string objName, string bundleName, Transform parent)
    {
        return Instantiate(GetResourceByName<GameObject>(objName, bundleName), parent);
    }
}
