/*
 * Sets this object's Text to the name at the swiper's current index, once in Awake and again on
 * each index change.
 */
using UnityEngine;
using UnityEngine.UI;
using AlsaVo;
public class TitlePlanet : MonoBehaviour
{
    public string[] names = new string[] { "Desert", "Earth", "Firo" };
    private Text textTitle;
    public SwiperWrapper swiperWrapper;
    private void Awake()
    {
        textTitle = GetComponent<Text>();

        swiperWrapper.OnChangeIndex += OnChanged;
        OnChanged();
    }

    private void OnDestroy()
    {
        swiperWrapper.OnChangeIndex -= OnChanged;
    }

    private void OnChanged()
    {
        // An index at or past names.Length throws.
        textTitle.text = names[swiperWrapper.CurrentIndex];
    }
}
