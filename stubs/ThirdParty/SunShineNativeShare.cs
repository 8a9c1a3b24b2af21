// Stand-in for the SunShine Native Share plugin (not on this machine): logs what would be shared.
using System.IO;
using UnityEngine;

public static class SunShineNativeShare
{
    public static void ShareText(string body, string title)
    {
        Debug.Log("Share text: " + title + ": " + body);
    }

    public static void ShareSingleFile(string path, string fileType, string body, string title)
    {
        bool exists = File.Exists(path);
        Debug.Log("Share file: " + path + " (" + fileType + ", exists=" + (exists ? "true" : "false") + ") " + title + ": " + body);
    }
}
