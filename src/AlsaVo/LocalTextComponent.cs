using UnityEngine;
using UnityEngine.UI;

namespace AlsaVo
{
  /// <summary>
  /// Shows the Language text of textTag/textId on the Text beside it, and again after a language
  /// change (Init.Reload).
  /// </summary>
  [RequireComponent(typeof(Text))]
  public class LocalTextComponent : MonoBehaviour
  {
    [SerializeField] string textTag = "";
    [SerializeField] string textId = "";

    void Start()
    {
      if (textId != "")
      {
        Refresh();
      }
    }

    public void SetTextId(string tag, string id)
    {
      textTag = tag;
      textId = id;
      Refresh();
    }

    internal void Refresh()
    {
      if (textId == "")
      {
        return;
      }
      Text text = GetComponent<Text>();
      if (!text)
      {
        text = gameObject.AddComponent<Text>();
      }
      text.text = Language.Instance.Get(textTag, textId);
    }
  }
}
