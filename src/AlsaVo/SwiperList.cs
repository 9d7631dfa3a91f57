using UnityEngine;

namespace AlsaVo
{
  /// <summary>
  /// One page of a SwiperWrapper: the wrapper pages through the SwiperLists below it, in
  /// hierarchy order, and places them side by side around the current one.
  /// </summary>
  public class SwiperList : MonoBehaviour
  {
  }
}
