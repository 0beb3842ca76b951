using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Collects the entries of the mission being played and appends them, on Save, to the current
/// user's log: one plain text file per user in DataFolder.
/// </summary>
public class Analytics : MonoBehaviour
{
    /// <summary>
    /// Folder of the user logs; a relative path starts at the working directory.
    /// </summary>
    public string DataFolder = "Analytics";

    private static Analytics m_Instance = null;
    private List<KeyValuePair<string, string>> m_Entries = new List<KeyValuePair<string, string>>();

    public static Analytics Instance { get { return m_Instance; } }

    private void Awake()
    {
        m_Instance = this;
    }

    public void LogMission(string key, string value)
    {
        m_Entries.Add(new KeyValuePair<string, string>(key, value));
    }

    /// <summary>
    /// Appends a block for the current mission to the user's file, then starts a new block.
    /// </summary>
    public void Save()
    {
        Core core = Core.Instance;
        Mission mission = core.CurrentMission;

        string userName = string.IsNullOrEmpty(core.UserName) ? "User" : core.UserName;
        foreach (char c in Path.GetInvalidFileNameChars())
        {
            userName = userName.Replace(c, '_');
        }

        // A log that cannot be written must not stop the level from ending.
        try
        {
            Directory.CreateDirectory(DataFolder);
            string path = Path.Combine(DataFolder, core.UserId + "_" + userName + ".txt");

            using (StreamWriter writer = File.AppendText(path))
            {
                writer.WriteLine("[Mission] " + (mission != null ? mission.name + " (" + mission.MissionTerm + ")" : string.Empty));
                writer.WriteLine("User=" + core.UserName);
                foreach (var entry in m_Entries)
                {
                    writer.WriteLine(entry.Key + "=" + entry.Value);
                }
                writer.WriteLine();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }

        m_Entries.Clear();
    }
}
