using System.IO;
using System;
using UnityEngine;
using AlsaVo;
using System.Security.Cryptography;
using System.Text;

public class FileIOManager : MonoBehaviour
{
    private static FileIOManager instance;
    public static FileIOManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (new GameObject("FileIOManager")).AddComponent<FileIOManager>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        if (instance != null)
        {
            DestroyImmediate(this);
            return;
        }

        instance = this;
    }


    #region 상수 파일 경로 및 파일명

    private const string userDataName = "udn"; //  유저 데이터 의 진짜 파일명
    private const string userDataNameHash = "udnh"; // 데이터의 해시 문자열의 파일명
    private const string staticDataHashName = "sdhn";

    private const string fileExtensionDat = ".dat";
    private const string fileExtensionTxt = ".txt";

    private static string userDataNamePath;
    private static string userDataNameHashPath;

    private static string staticDataHashNamePath;
    private static string staticDataHashResourcesNamePath;
    #endregion

    public static string UserDataPath
    {
        get
        {
            if (userDataNamePath == null)
            {
                userDataNamePath = Path.Combine(Application.persistentDataPath, userDataName + fileExtensionDat);
            }

            return userDataNamePath;
        }
    }

    public static string UserDataHashPath 
    {
        get
        {
            if(userDataNameHashPath == null)
            {
                userDataNameHashPath = Path.Combine(Application.persistentDataPath, userDataNameHash + fileExtensionDat);
            }

            return userDataNameHashPath;
        }
    }

    public static string StaticDataHashPath
    {
        get
        {
            if (staticDataHashNamePath == null)
            {
                // Editor asset path, while the Resources path below is the bare name used with
                // Resources.Load.
                staticDataHashNamePath = "Assets/Item/data/Resources/" + staticDataHashName + fileExtensionTxt;
            }

            return staticDataHashNamePath;
        }
    }

    public static string StaticDataResourceHashPath
    {
        get
        {
            if (staticDataHashResourcesNamePath == null)
            {
                staticDataHashResourcesNamePath = staticDataHashName;
            }

            return staticDataHashResourcesNamePath;
        }
    }


    /// <summary>
    /// Stores the JSON together with a base64 HMAC-SHA256 of its UTF-8 bytes in a separate file.
    /// </summary>
    public void SaveData(PlayerSaveData data)
    {
        string dataHash = null;

        try
        {
            string json = JsonUtility.ToJson(data);

            using (HMACSHA256 hmac = new HMACSHA256(Project.ProjectSecretCodeByte))
            {
                dataHash = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(json)));
            }

            // Hash is written first; a failure between the two writes leaves a hash that no longer
            // matches the data and load rejects it.
            File.WriteAllText(UserDataHashPath, dataHash);
            File.WriteAllText(UserDataPath, json);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            CommonError.Instance.Show("SAVE ERROR", "Data saving failed. Please contact the development team.");
            Kinesis.LogBase logBase = new Kinesis.LogBase(3417087, "LOAD_ERROR", e.ToString(), Kinesis.LogType.error);
            Kinesis.PutLog(logBase);
        }


    }

    /// <summary>
    /// Returns null when there is no file, the hash mismatches or reading fails.
    /// </summary>
    public PlayerSaveData LoadData()
    {
        if (File.Exists(UserDataPath))
        {
            try
            {
                // A data file with no hash file throws here and takes the error path.
                string txtFromSafeFile = File.ReadAllText(UserDataHashPath);
                string dataString = File.ReadAllText(UserDataPath);

                var data = JsonUtility.FromJson<PlayerSaveData>(dataString);

                Debug.Log(dataString);

                using (HMACSHA256 hmac = new HMACSHA256(Project.ProjectSecretCodeByte))
                {
                    string dataHash = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(dataString)));
                    // Editor only: in a build the log would show the hash an edited save needs.
#if UNITY_EDITOR
                    Debug.Log(dataHash);
                    Debug.Log(txtFromSafeFile);
#endif

                    // The hash is recomputed over the exact text read, so any edit or whitespace
                    // change fails the comparison.
                    if (string.IsNullOrEmpty(dataHash) || string.IsNullOrEmpty(txtFromSafeFile) || txtFromSafeFile != dataHash)
                    {
                        CommonError.Instance.Show("LOAD ERROR", "Data loading failed. Please contact the development team.");
                        return null;
                    }
                }

                return data;
            }
            catch (Exception e)
            {
                Debug.LogError(e);

                CommonError.Instance.Show("LOAD ERROR", "Data loading failed. Please contact the development team.");
                Kinesis.LogBase logBase = new Kinesis.LogBase(3417087, "LOAD_ERROR", e.ToString(), Kinesis.LogType.error);
                Kinesis.PutLog(logBase);
            }

            return null;
        }
        else
        {
            return null;
        }
    }
}
