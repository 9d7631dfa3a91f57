/*
 * At Start, shifts this RectTransform's anchored position once by movePosV on a device flagged as
 * iPhone X.
 */
using UnityEngine;

public class Target_IphoneX : MonoBehaviour {

    public Vector2 movePosV;

    private void Start()
    {
        if(DeviceManager.deviceIsIphoneX == true)
        {
            GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition + movePosV;
        }
    }
}
