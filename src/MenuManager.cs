/*
 * In Awake, when isHaveUpdateData is set, it creates one UpdateList per UpdateData entry under
 * updateListParent, fills its text and keeps it in updateLists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    [SerializeField]
    Button playButton;

    [SerializeField]
    Button scoreButton;

    [SerializeField]
    Button moreButton;

    [SerializeField]
    UpdateList updateListPrefab;

    [SerializeField]
    GameObject updateListParent;

    List<UpdateList> updateLists = new List<UpdateList>();

    [Space]
    [SerializeField]
    bool isHaveUpdateData = true;

    [SerializeField]
    List<UpdateData> updateDatas;

	private void Awake()
	{
        UpdateDataInit();
    }

    private void UpdateDataInit ()
    {
		if (isHaveUpdateData)
		{
            for (int j = 0; j < updateDatas.Count; j++)
            {
                CreateUpdateList(j);
            }
        }        
    }

    private void CreateUpdateList (int index)
    {
        // Each instance becomes a child of the parent, so the entries appear in updateDatas order.
        UpdateList instUpdateList = Instantiate(updateListPrefab, updateListParent.transform);
        instUpdateList.InitText(updateDatas[index]);

        updateLists.Add(instUpdateList);
    }
}
