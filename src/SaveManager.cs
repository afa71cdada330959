/*
 * Keeps every key in one in-memory dictionary of JSON elements, read from save.json when an
 * instance is built and written back whole on each Set. Get turns the stored element back into the
 * type asked for, so a key must be read with a type its saved JSON can deserialize to.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Key-value save in one JSON file in Application.persistentDataPath, written on each Set; it
/// reloads when that path changes.
/// </summary>
public class SaveManager
{
    static SaveManager s_Instance;

    string m_Folder;
    Dictionary<string, JsonElement> m_Data = new Dictionary<string, JsonElement>();

    public static SaveManager Instance
    {
        get
        {
            // A cached instance is reused only while persistentDataPath matches its folder;
            // otherwise a new one reloads from that path's file.
            if (s_Instance == null || s_Instance.m_Folder != Application.persistentDataPath)
                s_Instance = new SaveManager(Application.persistentDataPath);
            return s_Instance;
        }
    }

    SaveManager(string _Folder)
    {
        m_Folder = _Folder;
        if (File.Exists(GetPath()))
            m_Data = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(GetPath()));
    }

    string GetPath()
    {
        return Path.Combine(m_Folder, "save.json");
    }

    public T Get<T>(string _Key, T _Default)
    {
        // A missing key returns _Default without storing it, so the default is never written to
        // disk.
        return m_Data.TryGetValue(_Key, out JsonElement value) ? value.Deserialize<T>() : _Default;
    }

    public void Set<T>(string _Key, T _Value)
    {
        m_Data[_Key] = JsonSerializer.SerializeToElement(_Value);
        // The folder is created first so that WriteAllText has somewhere to write; the whole
        // dictionary is then serialized each time.
        Directory.CreateDirectory(m_Folder);
        File.WriteAllText(GetPath(), JsonSerializer.Serialize(m_Data));
    }
}
