// Stand-in for the device's share sheet: prints what would be shared.
using System.IO;
using UnityEngine;

public static class NativeShare
{
    public static void Share(string p_text, string p_filePath, float p_delay)
    {
        if (File.Exists(p_filePath))
        {
            Debug.Log("[share] " + p_text + " (" + Path.GetFileName(p_filePath) + ")");
        }
        else
        {
            Debug.LogWarning("[share] missing file " + p_filePath + ", sharing the text only");
            Debug.Log("[share] " + p_text);
        }
    }
}
