using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;

//這個Class用來記錄遊戲相關訊息 (將list內容存到 ActionLogs 目錄下)
public class ActionTracker : MonoBehaviour {
    
    /// <summary>
    /// Singleton set in Awake; the last instance to wake wins, and other scripts reach it only
    /// through this field.
    /// </summary>
    public static ActionTracker Instance;
    public ActionDataRecord mData;
    private string folderPath;
    /// <summary>
    /// Set when both shift keys are held, cleared on release of right shift, so holding the
    /// combination saves once per press.
    /// </summary>
    private bool hotkeyPressed;  // Flag to track if the hotkeys are currently pressed
    private int dataCount;

    private void Awake() 
    {
        Instance = this;
    }

    private void Start() 
    {
        // Initialize folder for saving JSON files
        initializeFolder();
    }

    private void Update()
    {
        // Check for the combination of the left shift + right shift keys
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.RightShift) && !hotkeyPressed)
        {
            Debug.Log("Manual Track");
            // Manual save does not clear the log list, so the same entries can appear again in the
            // next automatic save.
            manualSave();
            hotkeyPressed = true;
        }

        // Check for the release of the right shift key
        if (Input.GetKeyUp(KeyCode.RightShift))
        {
            hotkeyPressed = false;
        }
    }

    // Initialize folder for saving JSON files
    private void initializeFolder()
    {
        // Get the path to the project folder
        folderPath = Application.dataPath + "/ActionLogs";

        // Create the folder if it doesn't exist
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
            Debug.Log("Folder created at " + folderPath);
        }
    }

    //新增訊息
    public void addActionLog(string message)
    {
        // Short time only, with no date; entries in one file are ordered by insertion, not by this
        // text.
        //新增新一筆訊息
        // mData must be assigned (inspector or serialized default) before the first log, or this
        // line throws.
        mData.logList.Add(new ActionLogData(DateTime.Now.ToShortTimeString(), message));

        //如果當前log超過30則存檔刪除log
        if (mData.logList.Count > 30)
            savenclear();
    }

    private void manualSave()
    {
        if (mData.logList.Count == 0)
            return;
        
        mData.gameName = GameManager.current.m_gameName;
        // File name gets an "M_" prefix and a second-resolution timestamp; two saves within the
        // same second overwrite each other.
        SaveClassToJson("M_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + GameManager.current.m_gameName, mData);
    }

    public void errorSave()
    {
        mData.gameName = GameManager.current.m_gameName;
        SaveClassToJson("E_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + GameManager.current.m_gameName, mData);
    }

    //存檔和清快取
    private void savenclear()
    {
        //確認非空,將當前資料儲存進 mData
        if(mData.logList.Count != 0)
        {
            mData.gameName = GameManager.current.m_gameName;
            //存完清除
            if (SaveClassToJson(DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + GameManager.current.m_gameName, mData))
                mData.logList.Clear();
        }
    }

    private void saveGameData()
    {
        // dataCount is prepended with no separator, so count 1 gives "1" directly followed by the
        // date digits.
        SaveClassToJson(dataCount.ToString() + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + GameManager.current.m_gameName, mData);
        dataCount++;
    }

    //以Json格式存檔
    public bool SaveClassToJson<T>(string fileName, T data)
    {
        // Convert class instance to JSON string
        string jsonString = JsonUtility.ToJson(data, true);

        // Get the full path to the file
        string filePath = Path.Combine(folderPath, fileName);

        // Write failures are logged and reported as false, so savenclear keeps the log list.
        try
        {
            // Write JSON data to file
            File.WriteAllText(filePath, jsonString);
            Debug.Log("JSON file saved successfully at " + filePath);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("Error saving JSON file at " + filePath + ": " + e.Message);
            return false;
        }
    }
}

[Serializable]
public class ActionDataRecord
{
    public string gameName;
    public List<ActionLogData> logList = new List<ActionLogData>(); //Json Obj array
}

[Serializable]
public class ActionLogData
{
    public string informationText;
    public string time;

    /// <summary>
    /// Argument order is time first, message second, the reverse of the field order.
    /// </summary>
    public ActionLogData(string tm, string msg) 
    {
        time = tm;
        informationText = msg;
    }
}
