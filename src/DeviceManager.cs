/*
 * Keeps one static flag, which Start resets to false.
 */
using UnityEngine;

public class DeviceManager : MonoBehaviour {

    public static bool deviceIsIphoneX;

    private void Start() {
        deviceIsIphoneX = false;
    }
}
