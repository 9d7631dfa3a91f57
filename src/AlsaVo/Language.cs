using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaVo
{
  /// <summary>
  /// Texts by tag and id from the table Resources/language.txt: tab-separated, a header row
  /// "tag, id, English, ..." naming one column per SystemLanguage, then one row per text. The
  /// column of User.language is read; an empty cell or a missing column falls back to English.
  /// "\n" in a cell is a line break.
  /// </summary>
  public class Language
  {
    static Language instance;
    public static Language Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new Language();
          instance.Load();
        }
        return instance;
      }
    }

    readonly Dictionary<string, string> texts = new Dictionary<string, string>();

    public void Load()
    {
      texts.Clear();
      string[] rows = Resources.Load<TextAsset>("language").text.Split('\n');
      string[] header = rows[0].TrimEnd('\r').Split('\t');
      int column = Math.Max(2, Array.IndexOf(header, User.language));
      for (int i = 1; i < rows.Length; i++)
      {
        string[] cells = rows[i].TrimEnd('\r').Split('\t');
        if (cells.Length < 3)
        {
          continue;
        }
        string text = column < cells.Length && cells[column] != "" ? cells[column] : cells[2];
        texts[cells[0] + "\t" + cells[1]] = text.Replace("\\n", "\n");
      }
    }

    /// <summary>
    /// A tag and id the table lacks give the id itself, and a log line.
    /// </summary>
    public string Get(string tag, string id)
    {
      if (texts.TryGetValue(tag + "\t" + id, out string text))
      {
        return text;
      }
      Debug.Log("Language: no text for " + tag + "/" + id);
      return id;
    }
  }
}
