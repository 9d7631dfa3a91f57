namespace AlsaVo
{
  /// <summary>
  /// The SDK's error popup; its OK button calls Close.
  /// </summary>
  public class CommonError : Popup<CommonError>
  {
    public void Show(string title, string msg)
    {
      Open(title, msg);
    }
  }
}
