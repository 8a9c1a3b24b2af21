/*
 * Keeps the player's mission progress in one persistent PlayerManager. Start loads PlayerData from
 * disk, or writes a default file the first time, and the data is saved again on quit or whenever
 * SaveData is called. The file name comes from the struct's type name, so it is always
 * "PlayerData.dat".
 */
using UnityEngine;

[System.Serializable]
public struct PlayerData
{
    public int currentMission;
    public bool allMissionsCompleted; 

    public string FileName
    {
        get { return GetType().Name + ".dat"; }
    }
}

public class PlayerManager : MonoBehaviour
{
    public PlayerData playerData;
    private static PlayerManager _instance;


    public static PlayerManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// The first instance takes the singleton slot, and any later copy destroys its own GameObject,
    /// so only one survives scene loads.
    /// </summary>
    void Awake()
    {
        if (!_instance)
        {
            _instance = this;
        } else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start ()
    {
        LoadData();
    }

    void LoadData()
    {
        if (DataSerialization.IsFileExists(playerData.FileName))
        {
            playerData = DataSerialization.Load<PlayerData>(playerData.FileName);
        } else
        {
            SaveData();
        }
    }

    public void SaveData()
    {
        DataSerialization.Save(playerData.FileName,playerData);
    }

    private void DeleteData()
    {
    DataSerialization.Save(playerData.FileName,string.Empty);
    }

    void OnApplicationQuit()
    {
        SaveData();
    }
}
