namespace AlsaVo
{
  /// <summary>
  /// The SDK's loading overlay, shown while a server call runs.
  /// </summary>
  public class CommonLoading : Popup<CommonLoading>
  {
    public void Show()
    {
      Open("", "Loading...");
    }
  }
}
