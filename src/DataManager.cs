/*
 * Keeps table data and image asset bundles in static collections behind a lazily created
 * singleton. Creating the instance loads the errorData text asset from Resources into the shared
 * dictionary all. LoadString turns tab-separated text into rows of cells keyed by name, and
 * LoadAllLevelData turns the "levelData" table into JSON level objects that the index-based
 * getters read. Clear cancels every LeanTween tween and empties all the collections. After Clear,
 * GetErrorData returns null until errorData is loaded again, because the existing instance never
 * reruns its constructor.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager
{
    private static DataManager instance = null;

    public static DataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new DataManager();
        }
        return instance;
    }

    public static void Clear()
    {
        LeanTween.cancelAll();
        imageAsset.Clear();
        LevelJoList.Clear();
        CurrentLevelJoList.Clear();
        mapJoList.Clear();
        DataManager.all.Clear();
        System.GC.Collect();
    }

    

    private static List<JSONObject> levelJoList = new List<JSONObject>();
    //每次选择关卡时 更新
    private static List<JSONObject> currentLevelJoList = new List<JSONObject>();
    private static List<JSONObject> mapJoList = new List<JSONObject>();
    private static Dictionary<string, AssetBundle> imageAsset = new Dictionary<string, AssetBundle>();
    public static Dictionary<string, List<List<string>>> all = new Dictionary<string, List<List<string>>>();
    public string[] levelNameData;
    public static List<JSONObject> LevelJoList { get => levelJoList; set => levelJoList = value; }
    public static List<JSONObject> CurrentLevelJoList { get => currentLevelJoList; set => currentLevelJoList = value; }

    public DataManager()
    {
        LoadString(Resources.Load<TextAsset>("Data/errorData").text, "errorData");
    }

    /// <summary>
    /// The key drops "image/" and every "-", so "image/a-b" and "ab" share one slot; a later bundle
    /// under the same key replaces the earlier one. GetImageAsset uses the same normalization.
    /// </summary>
    public static void SetImageAsset(string name, AssetBundle ab)
    {
        name = name.Replace("image/", "").Replace("-","");
        if (!imageAsset.ContainsKey(name))
            imageAsset.Add(name, ab);
        else
        {
            imageAsset.Remove(name);
            imageAsset.Add(name, ab);
        }
    }

    public static bool GetImageAsset(string name, out AssetBundle ab)
    {
        name = name.Replace("image/", "").Replace("-", "");
        return imageAsset.TryGetValue(name, out ab);
    }

    /// <summary>
    /// Expects tab-separated rows; a line's ending '\r' is dropped. Loading the same fileName again
    /// replaces the earlier table.
    /// </summary>
    public static void LoadString(string str, string fileName)
    {
        List<List<string>> oldTable;
        if (all.TryGetValue(fileName, out oldTable))
            all.Remove(fileName);
        List<List<string>> table = new List<List<string>>();
        string[] lines = str.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = lines[i].TrimEnd('\r');
            string[] words = lines[i].Split('\t');
            List<string> eachWord = new List<string>();
            for (int j = 0; j < words.Length; j++)
            {
                eachWord.Add(words[j]);
            }
            table.Add(eachWord);
        }
        all.Add(fileName, table);
    }

    public static void LoadAllLevelData()
    {
        // Only currentLevelJoList is cleared here, so LevelJoList keeps the rows from earlier
        // calls until Clear runs.
        CurrentLevelJoList.Clear();
        List<List<string>> table;
        // If "levelData" was never loaded, table stays null and table.Count throws.
        all.TryGetValue("levelData", out table);
        // Row 0 is the header. Reading stops at the first row whose cell count differs from the
        // header's, such as a trailing empty line, which has one empty cell. Cells 0 and 4 go
        // through int.Parse and throw on non-numbers.
        for (int i = 1; i < table.Count; i++)
        {
            if (i > 0 && table[i].Count != table[0].Count)
                break;
            JSONObject json = new JSONObject();
            json.AddField("id", int.Parse(table[i][0]));
            json.AddField("name", table[i][1]);
            json.AddField("res_name", table[i][2]);
            json.AddField("res_path", table[i][3]);
            json.AddField("suction", int.Parse(table[i][4]));
            json.AddField("weigh", "");
            currentLevelJoList.Add(json);
            LevelJoList.Add(json);
        }
    }

    public static string GetErrorData(string code)
    {
        int rowIndex = 0;
        List<List<string>> table;
        if (!all.TryGetValue("errorData", out table))
        {
            return null;
        }

        // Finds the first data row whose column 0 equals code and returns its column 2.
        for (int i = 1; i < table.Count; i++)
        {
            if (i > 0 && table[i].Count != table[0].Count)
                break;
            string rowCode = table[i][0];
            if (code == rowCode)
            {
                rowIndex = i;
                break;
            }
        }

        // An unknown code leaves rowIndex at 0, which returns the header row's third column.
        return table[rowIndex][2];
    }

    public static string GetABName(int index)
    {
        return LevelJoList[index]["res_path"].str;
    }

    public static string GetModelName(int index)
    {
        return LevelJoList[index]["res_name"].str;
    }

    public static int GetLevelServerID(int index)
    {
        return int.Parse(LevelJoList[index]["id"].ToString());
    }

    public static int GetLevelID(int index)
    {
        // Parses res_name after its first five characters as the level number; a shorter or
        // non-numeric remainder throws.
        return int.Parse(LevelJoList[index]["res_name"].str.Substring(5));
    }
    public static string GetLevelName(int index)
    {
        return LevelJoList[index]["name"].str;
    }

    public static int GetLevelMax()
    {
        return LevelJoList.Count;
    }
}
