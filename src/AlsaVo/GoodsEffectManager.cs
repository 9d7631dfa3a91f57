using UnityEngine;

namespace AlsaVo
{
  /// <summary>
  /// Plays the effect of goods flying to their counter: kind 0 is coins, 1 is dia. Nothing is
  /// drawn here, so the effect is a log line.
  /// </summary>
  public class GoodsEffectManager : Singleton<GoodsEffectManager>
  {
    public void StartEffect(Vector3 position, int kind, int count)
    {
      Debug.Log("Goods effect: " + count + " " + (kind == 0 ? "coin" : "dia") + " from " + position);
    }
  }
}
