using UnityEngine;
using UnityEngine.UI;

public class DeviceCheckForImage : MonoBehaviour
{
    [SerializeField]
    Sprite IosSprite;
    [SerializeField]
    Sprite AosSprite;

    void Start ()
    {
        Sprite s = null;
#if UNITY_IOS
                s = IosSprite;
#elif UNITY_ANDROID
        s = AosSprite;
#endif
        GetComponent<Image> ().sprite = s;
    }
}
