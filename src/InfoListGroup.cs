using UnityEngine;

public class InfoListGroup : MonoBehaviour
{
    /// <summary>
    /// Refreshes every row's value; the value comes from each row's own GetValueString.
    /// </summary>
    [SerializeField] InfoList[] infoLists;

    // 초기화 -> 리바이브 후, 인게임에서 추가데미지 생겼을 때.
    public void UpdateUI()
    {
        for (int i = 0; i < infoLists.Length; i++)
        {
            infoLists[i].UpdateValue();
        }
    }

}
