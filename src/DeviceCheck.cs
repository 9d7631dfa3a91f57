using UnityEngine;

public class DeviceCheck : MonoBehaviour
{
    public bool onlyAOS;
    public bool onlyIOS;

    public void Start ()
    {
        // Active only when the running platform's flag is set and the other one is not.
#if UNITY_IOS
        gameObject.SetActive (onlyIOS && !onlyAOS);
#else
        gameObject.SetActive (onlyAOS && !onlyIOS);
#endif
    }
}
