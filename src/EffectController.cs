using UnityEngine;
using UnityEngine.UI;

public class EffectController : PoolableObject {
    /// <summary>
    /// This field hides Component.transform and caches the Transform. It is filled in both the
    /// editor and Awake if empty.
    /// </summary>
    [SerializeField]
    private Transform transform;
    public int effectIndex;

    private void OnValidate() {
        if (transform == null) {
            transform = GetComponent<Transform>();
        }
    }

    private void Awake() {
        if (transform == null) {
            transform = GetComponent<Transform>();
        }
    }

    public void PushItSelf() { // 간단하게 자기 자신 내뱉기	
        // Detaches to the scene root before Push, so the effect does not stay under its last
        // parent.
        SetParent(null);
        Push();
    }

    /// <summary>
    /// 효과 움직이기
    /// </summary>
    /// <param name="pos"></param>
    public void SetPosition(Vector3 pos) {
        transform.position = pos;
    }

    /// <summary>
    /// 로컬 대상인 이펙트 움직이기
    /// </summary>
    /// <param name="pos"></param>
    public void SetLocalPosition(Vector3 pos) {
        transform.localPosition = pos;
    }

    public void SetScale(Vector3 scaleV) {
        transform.localScale = scaleV;
    }

    /// <summary>
    /// 회전
    /// </summary>
    /// <param name="up"></param>
    public void LookAt(Vector3 up) {
        // Points the local Y axis along the given direction. The argument is a direction, not a
        // target point.
        transform.up = up;
    }

    /// <summary>
    /// 이펙트 부모 지어주기
    /// </summary>
    /// <param name="trs"></param>
    public void SetParent(Transform trs) {
        // Uses SetParent's default, which keeps the world position.
        transform.SetParent(trs);
    }
}
