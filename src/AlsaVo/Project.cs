using System.Text;

namespace AlsaVo
{
  public static class Project
  {
    /// <summary>
    /// The project's HMAC key: signs the save file and the static-data hash.
    /// </summary>
    public static readonly byte[] ProjectSecretCodeByte = Encoding.UTF8.GetBytes("tank-zombie-defence/local-project-key/1");
  }
}
