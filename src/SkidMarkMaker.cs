using UnityEngine;

/// <summary>
/// Sits at one tire of the tank and leaves a pooled SkidMark each time it has moved markGap
/// world units. A jump longer than maxStep (the tank put back to its start) leaves none.
/// </summary>
public class SkidMarkMaker : MonoBehaviour
{
    [SerializeField] private ObjectPool skidMarkPool;
    [SerializeField] private float markGap = 0.1f;
    [SerializeField] private float maxStep = 1f;
    [SerializeField] private float markLifeTime = 2f;

    private Vector3 lastMarkPos;

    private void OnEnable()
    {
        lastMarkPos = transform.position;
    }

    /// <summary>
    /// Places the maker at the tire position of the current tank body, local to the tank.
    /// </summary>
    public void SetPosition(Vector3 localPos)
    {
        transform.localPosition = localPos;
        lastMarkPos = transform.position;
    }

    private void LateUpdate()
    {
        float moved = ((Vector2)(transform.position - lastMarkPos)).magnitude;
        if (moved < markGap)
        {
            return;
        }

        lastMarkPos = transform.position;
        if (moved > maxStep)
        {
            return;
        }

        skidMarkPool.PopObject().GetComponent<SkidMark>().Init(transform, markLifeTime);
    }
}
