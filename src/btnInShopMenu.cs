/*
 * Shop tab button for one ItemType. A click passes that type to ShopManager. The title is looked
 * up in Language under the lowercased type name. The badge shows how many items of that type can
 * be bought.
 */
using AlsaVo;
using UnityEngine;
using UnityEngine.UI;

public class btnInShopMenu : MonoBehaviour
{
    [SerializeField] private ItemType btnType;

    [SerializeField] private Button btn;

    [SerializeField] private Text alertText;
    [SerializeField] private Text titleText;

    [SerializeField] private GameObject alertObj;

    [SerializeField] private bool IsNeedAlert = true;

    private void Start()
    {
        // Start runs only once per component, so this listener is added only once.
        btn.onClick.AddListener(() => {
            ShopManager.Instance.OnClickShopBtnInGroup(btnType);
        });

        UpdateTitleText();
    }

    public int CurrentAlertAmount
    {
        get
        {
            return ShopManager.Instance.GetPayAbleItemAmount(btnType);
        }
    }

    public void UpdateAlertUI()
    {
        if(!IsNeedAlert)
        {
            return;
        }

        alertObj.SetActive((CurrentAlertAmount > 0));
        // The count is queried again for the text and can be 0 while the badge is hidden.
        alertText.text = CurrentAlertAmount.ToString();
    }

    private void UpdateTitleText()
    {
        titleText.text = Language.Instance.Get(ConstValue.ItemTypeTag, btnType.ToString().ToLower());
    }
}
