using UnityEngine;

public class DeviceCheck : MonoBehaviour
{
    public bool onlyAOS;
    public bool onlyIOS;

    public void Start ()
    {
        // Active only when onlyAOS is set and onlyIOS is not; the running platform is never
        // consulted.
        gameObject.SetActive (onlyAOS && !onlyIOS);
    }
}
