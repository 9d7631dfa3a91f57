using UnityEngine;

namespace AlsaVo
{
  /// <summary>
  /// Base of the SDK's one-per-game objects. The first instance that wakes (e.g. one a scene holds)
  /// becomes Instance; when none exists, Instance creates one on its own object that survives scene
  /// loads.
  /// </summary>
  public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
  {
    static T instance;

    public static T Instance
    {
      get
      {
        if (!instance)
        {
          var go = new GameObject("AlsaVo." + typeof(T).Name);
          DontDestroyOnLoad(go);
          instance = go.AddComponent<T>();
        }
        return instance;
      }
    }

    public static bool Exists { get { return instance; } }

    protected virtual void Awake()
    {
      if (!instance)
      {
        instance = (T)this;
      }
    }
  }
}
