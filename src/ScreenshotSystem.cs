/*
 * Writes screenshots to one fixed file in persistentDataPath, so each overwrites the last;
 * FilePath gives that path for sharing.
 */
using System.IO;
using UnityEngine;

public static class ScreenshotSystem
{
    public static void CaptureScreenshot(GameObject p_prefab)
    {
        GameObject instance = Object.Instantiate(p_prefab);
        ScreenCapture.CaptureScreenshot(FilePath());
        Object.Destroy(instance);
    }

    public static string FilePath()
    {
        return Path.Combine(Application.persistentDataPath, "screenshot.png");
    }
}
