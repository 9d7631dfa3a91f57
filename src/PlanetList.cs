/*
 * Swiper list entry that shows a planet sprite and a lock overlay; IsLocked reads the locked state
 * back from whether the overlay is active in the hierarchy.
 */
using AlsaVo;
using UnityEngine;
using UnityEngine.UI;

public class PlanetList : SwiperList
{
    [SerializeField]
    private Image planetImg;

    [SerializeField]
    private GameObject lockObj;

    public void SetLock(bool IsLocked)
    {
        lockObj.SetActive(IsLocked);
    }

    public void SetPlanetSprite(Sprite planetSprite)
    {
        planetImg.sprite = planetSprite;
    }

    public bool IsLocked { get { return lockObj.activeInHierarchy; } }

}
