/*
 * Shows the names entry for the swiper's current index in this object's Text, updating it on each
 * index change.
 */
using UnityEngine;
using UnityEngine.UI;
using AlsaVo;
public class WaveInfoPlanet : MonoBehaviour
{
    public string[] names = new string[] { "5/20", "LOCKED", "LOCKED", "LOCKED", "LOCKED" };
    [SerializeField] private Text textTitle = null;
    public SwiperWrapper swiperWrapper;
    private void Awake()
    {
        // Replaces any serialized textTitle with this object's own Text component.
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
        textTitle.text = names[swiperWrapper.CurrentIndex];
    }
}
