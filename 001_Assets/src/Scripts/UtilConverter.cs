/*
 * Maps album category keys, lowercase or capitalised, to a numeric id (1 to 4) and to a Japanese
 * display label. The two switches share one key set and must stay in step; any other key,
 * including other casings such as "FUREAI", yields 0 or an empty string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UtilConverter
{
    #region Static variable.
    private static Dictionary<string, int> hashKeys;
    private static Dictionary<string, int> hashValues;
    #endregion

    public UtilConverter(){
    }

    public static int OpenCategory_AlbumImageId(string param)
    {
        int categoryId = 0;
        switch (param)
        {
        // "fureai" maps to 1, "event" to 2, "progress" to 3, "voice" to 4.
        case "fureai":
        case "Fureai":
                categoryId = 1;
            break;
        case "event":
        case "Event":
                categoryId = 2;
            break;
        case "progress":
        case "Progress":
                categoryId = 3;
            break;
        case "voice":
        case "Voice":
                categoryId = 4;
            break;
        }
        return categoryId;
    }

    public static string OpenCategory_AlbumImageName(string param)
    {
        var categoryname = string.Empty;
        switch (param)
        {
        case "fureai":
        case "Fureai":
            categoryname = "ふれあい";
            break;
        case "event":
        case "Event":
            categoryname = "イベント";
            break;
        case "progress":
        case "Progress":
            categoryname = "全体進行";
            break;
        case "voice":
        case "Voice":
            categoryname = "ボイス";
            break;
        }
        return categoryname;
    }
}
