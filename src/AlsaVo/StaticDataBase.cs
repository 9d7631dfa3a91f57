using UnityEngine;
using UnityEngine.Events;

namespace AlsaVo
{
  /// <summary>
  /// Static data shipped as JSON in Resources/StaticData/&lt;type name&gt;. Load fills this object from
  /// it, keeps the text in Json and calls back with whether the data was found.
  /// </summary>
  public class StaticDataBase : ScriptableObject
  {
    public string Json { get; private set; }

    public void Load(UnityAction<bool> callback)
    {
      TextAsset asset = Resources.Load<TextAsset>("StaticData/" + GetType().Name);
      if (asset)
      {
        Json = asset.text;
        JsonUtility.FromJsonOverwrite(Json, this);
      }
      else
      {
        Debug.LogError("StaticData/" + GetType().Name + " is missing");
      }
      callback(asset);
    }
  }
}
