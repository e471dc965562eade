using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts, in Russian on a Russian phone and in English elsewhere.
/// </summary>
public static class LanguageController
{
    static readonly Dictionary<string, string> english = new Dictionary<string, string>
    {
        { "yes", "Yes" },
        { "video", "Watch a video to unlock this car?" },
    };

    static readonly Dictionary<string, string> russian = new Dictionary<string, string>
    {
        { "yes", "Да" },
        { "video", "Посмотреть видео, чтобы открыть эту машину?" },
    };

    public static string GetString(string key)
    {
        return (Application.systemLanguage == SystemLanguage.Russian ? russian : english)[key];
    }
}
