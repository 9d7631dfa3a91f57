/*
 * Holds the static item tables and checks them against a hash stored as a resource. CreateHash
 * runs HashProcess over the eleven tables in a fixed order with one HMAC-SHA256 keyed by a project
 * value and joins the Base64 results. ValidCheck compares that string with the stored one; a
 * mismatch, a null or empty value, or any exception logs an error and shows an error dialog.
 * CreateHashFile writes the current hash to a file path.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class DataEditor : MonoBehaviour
{
    static DataEditor instance;
    public static DataEditor Instance => instance;

    private void Awake ()
    {
        // Each Awake overwrites instance, so the last object to wake is the one returned.
        instance = this;
    }

    public DataTankAsItem[] dataTankAsItems;
    public DataWeaponItem[] dataDrones;
    public DataWeaponItem[] dataMainWeapons;
    public DataWeaponItem[] dataSubWeapons;
    public DataWeaponItem[] dataHiddenSlot;

    public DataItem[] dataAds;
    public DataItem[] dataCash;
    public DataItem[] dataCoinInLottery;
    public DataItem[] dataCoinForRank;
    public DataItem[] dataCoinInShop;
    public DataItem[] dataCoinInRoulette;
    [NonSerialized]
    public Vector2 scroll;
    [NonSerialized]
    public string csv;

    /// <summary>
    /// One tag per table, in the same order as the arrays; typeCount has one slot per tag.
    /// </summary>
    readonly string[] typeString = new string[]
    {
        "#tank",
        "#drone",
        "#mainWeapon",
        "#subWeapon",
        "#hiddenSlot",
        "#ads",
        "#cash",
        "#coinInLottery",
        "#coinForRank",
        "#coinInShop",
        "#coinInRoulette"
    };
    /// <summary>
    /// -1 until a section is chosen, and Index throws if read while it is -1.
    /// </summary>
    int typeIndex = -1;
    readonly int[] typeCount = new int[11];
    int Index => typeCount[typeIndex];

    public void ValidCheck ()
    {
        try
        {
            var a = CreateHash ();
            var b = ReadHashFile ();
            // A null or empty value on either side counts as a mismatch, so a failed hash or a
            // missing resource also shows the dialog.
            if (string.IsNullOrEmpty (a) || string.IsNullOrEmpty (b) || a != b)
            {
                AlsaVo.Kinesis.PutLog (new AlsaVo.Kinesis.LogBase (11516839, "DataEditor.ValidCheck", $"a:{a}\n,b:{b}", AlsaVo.Kinesis.LogType.error));
                AlsaVo.CommonError.Instance.Show ("INVALID DATA", "Memory modulation has been detacted.");
            }
        }
        catch (Exception e)
        {
            AlsaVo.Kinesis.PutLog (new AlsaVo.Kinesis.LogBase (11516838, $"DataEditor.ValidCheck2", $"{e.ToString ()}", AlsaVo.Kinesis.LogType.error));
            AlsaVo.CommonError.Instance.Show ("INVALID DATA", "Memory modulation has been detacted.");
        }
    }
    void CreateHashFile ()
    {
        var a = CreateHash ();
        File.WriteAllText (FileIOManager.StaticDataHashPath, a);
    }
    string ReadHashFile ()
    {
        try
        {
            // A missing resource makes Load return null and .text throw, which is caught and
            // reported as null.
            return Resources.Load<TextAsset> (FileIOManager.StaticDataResourceHashPath).text;
        }
        catch (Exception e)
        {
            AlsaVo.Kinesis.PutLog (new AlsaVo.Kinesis.LogBase (11516841, $"ReadHashFile", $"{e.ToString ()}", AlsaVo.Kinesis.LogType.error));
            return null;
        }
    }
    string CreateHash ()
    {
        try
        {
            var ms = new MemoryStream ();
            using (var hmac = new HMACSHA256 (AlsaVo.Project.ProjectSecretCodeByte))
            {
                var sb = new StringBuilder (300);
                // Order matters: reordering the tables changes the joined string, so the stored
                // hash must come from this same order.
                sb.Append (HashProcess (dataTankAsItems, hmac));
                sb.Append (HashProcess (dataDrones, hmac));
                sb.Append (HashProcess (dataMainWeapons, hmac));
                sb.Append (HashProcess (dataSubWeapons, hmac));
                sb.Append (HashProcess (dataHiddenSlot, hmac));

                sb.Append (HashProcess (dataAds, hmac));
                sb.Append (HashProcess (dataCash, hmac));
                sb.Append (HashProcess (dataCoinInLottery, hmac));
                sb.Append (HashProcess (dataCoinForRank, hmac));
                sb.Append (HashProcess (dataCoinInShop, hmac));
                sb.Append (HashProcess (dataCoinInRoulette, hmac));
                return sb.ToString ();
            }
        }
        catch (Exception e)
        {
            AlsaVo.Kinesis.PutLog (new AlsaVo.Kinesis.LogBase (11516840, $"CreateHash", $"{e.ToString ()}", AlsaVo.Kinesis.LogType.error));
            return null;
        }
    }
    /// <summary>
    /// Each item is hashed together with the hash before it, so the result depends on every element
    /// and its place; an empty array leaves hashByte null and Convert throws, which CreateHash
    /// reports as null.
    /// </summary>
    string HashProcess (DataItem[] t, HMACSHA256 hmac)
    {
        byte[] hashByte = null;
        foreach (var item in t)
        {
            // For two items, the first hash is the HMAC of item one's four hash-code bytes; the
            // second is the HMAC of those 32 bytes followed by item two's four bytes.
            hashByte = hmac.ComputeHash ((hashByte ?? new byte[0]).Concat (BitConverter.GetBytes (item.GetHashCode())).ToArray ());
        }
        return Convert.ToBase64String (hashByte);
    }
}
