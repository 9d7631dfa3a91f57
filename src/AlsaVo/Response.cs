using System;
using UnityEngine;

namespace AlsaVo
{
  /// <summary>
  /// A server answer: error is null on success, else the transport or HTTP error text. json holds
  /// the fields every answer carries; a refusal comes as a success whose languageTag is set.
  /// </summary>
  public class Response
  {
    public readonly string error;
    public readonly string resultText;
    public readonly JsonBase json = new JsonBase();

    public Response(string error, string resultText)
    {
      this.error = error;
      this.resultText = resultText;
      if (error == null)
      {
        try
        {
          json = JsonUtility.FromJson<JsonBase>(resultText) ?? json;
        }
        catch (Exception e)
        {
          this.error = "unreadable answer: " + e.Message;
        }
      }
    }
  }

  /// <summary>
  /// The fields of every server answer: a refusal names its message in the language table.
  /// </summary>
  [Serializable]
  public class JsonBase
  {
    public string languageTag;
    public string languageId;
  }
}
