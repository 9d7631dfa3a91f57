/*
 * Serializable text and colour settings for one content line and its header.
 */
using UnityEngine;

[System.Serializable]
public class UpdateData
{
    public string contentText;
    public Color contentColor = Color.white;
    public string headerText = ">";
    public Color headerColor = Color.white;
}
