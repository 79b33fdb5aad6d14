// Stand-in for Chunity, the plug-in that runs ChucK inside Unity. It runs no ChucK: it checks
// that the file exists and keeps the globals set and the events broadcast, where the host can
// read them and, in the shred's place, set the globals that the shred would set.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ChuckSubInstance : MonoBehaviour
{
    public readonly Dictionary<string, long> ints = new Dictionary<string, long>();
    public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
    public readonly List<string> events = new List<string>();
    // The path of the file RunFile found, null before.
    public string runningFile;

    public bool RunFile(string filename, bool fromStreamingAssets)
    {
        string path = fromStreamingAssets ? Path.Combine(AppContext.BaseDirectory, "StreamingAssets", filename) : filename;
        if (!File.Exists(path))
        {
            Console.Error.WriteLine("[chuck]: unable to find file " + path);
            return false;
        }
        runningFile = path;
        return true;
    }

    public bool SetInt(string variableName, long value)
    {
        ints[variableName] = value;
        return true;
    }

    public bool BroadcastEvent(string variableName)
    {
        events.Add(variableName);
        return true;
    }
}

public class ChuckIntSyncer : MonoBehaviour
{
    private ChuckSubInstance m_chuck;
    private string m_name;

    public void SyncInt(ChuckSubInstance chuck, string intToSync)
    {
        m_chuck = chuck;
        m_name = intToSync;
    }

    public int GetCurrentValue()
    {
        long value;
        return m_chuck.ints.TryGetValue(m_name, out value) ? (int)value : 0;
    }
}

public class ChuckFloatSyncer : MonoBehaviour
{
    private ChuckSubInstance m_chuck;
    private string m_name;

    public void SyncFloat(ChuckSubInstance chuck, string floatToSync)
    {
        m_chuck = chuck;
        m_name = floatToSync;
    }

    public float GetCurrentValue()
    {
        float value;
        return m_chuck.floats.TryGetValue(m_name, out value) ? value : 0;
    }
}
