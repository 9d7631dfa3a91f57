using System.Collections;
using UnityEngine;

/// <summary>
/// Red warning backgrounds along the four screen edges. Each edge is shown for a number of
/// seconds; showing an edge again restarts its time.
/// </summary>
public class WarningBackGroup : MonoBehaviour
{
    /// <summary>
    /// Same order as the spawn edge index of MonsterSpawnManager and EnemyPatternSpawner.
    /// </summary>
    public enum EViewDir
    {
        TOP,
        BOTTOM,
        RIGHT,
        LEFT
    }

    // One background per EViewDir, in its order.
    [SerializeField] private GameObject[] warningBacks = new GameObject[4];

    private Coroutine[] hideCors = new Coroutine[4];

    public void ShowWarningBack(EViewDir viewDir, float seconds)
    {
        int index = (int)viewDir;

        if (hideCors[index] != null)
        {
            StopCoroutine(hideCors[index]);
        }

        warningBacks[index].SetActive(true);
        hideCors[index] = StartCoroutine(IeHideAfter(index, seconds));
    }

    private IEnumerator IeHideAfter(int index, float seconds)
    {
        yield return new WaitForSeconds(seconds);

        warningBacks[index].SetActive(false);
        hideCors[index] = null;
    }
}
