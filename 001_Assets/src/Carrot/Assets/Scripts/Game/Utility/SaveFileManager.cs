/*
 * Saves and loads strings as encrypted text files under the application's persistent data folder.
 * Initialize must run first to set the base folder. getSavePath turns a logical name into a hashed
 * file path, save encrypts text and writes it there, and load reads and decrypts it.
 */
using System;
using System.IO;

using UnityEngine;

/// <summary>
/// ファイルの取り扱い(暗号化保存)
/// </summary>
public static class SaveFileManager
{
    public static readonly string FILENAME_USER_DATA = "data01";
    public static readonly string FILENAME_MASTER_DATA = "data02";
    public static readonly string FILENAME_RESOURCE_VERSION = "ResourceVersion";
    public static readonly string FILENAME_NEW_STILL = "NewStill";
    public static readonly string FILENAME_MASTER_ERROR = "ErrorMaster";

    public static readonly string FILENAME_LATEST_DUNGEON = "LatestDungeon";
    public static readonly string FILENAME_MULTI_LATEST_DUNGEON = "MultiLatestDungeon";
    public static readonly string FILENAME_MULTI_ROOM_DATA = "MultiRoomData";
    
    /// <summary>
    /// Empty until Initialize runs, so a path built before that is relative: just the hashed name
    /// plus the extension.
    /// </summary>
    static string _persistentDataPath = string.Empty;

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        // The trailing slash is required because getSavePath appends the file name directly.
        _persistentDataPath = Application.persistentDataPath + "/data/";
    }

    public static string getSavePath(string filename)
    {
        // Each char is folded in as h*31+c with wraparound, so "ab" gives 0*31+97=97, then
        // 97*31+98=3105, and the file becomes 3105.bytes. A wrapped result can be negative and
        // keeps its minus sign in the name.
        filename = System.Linq.Enumerable.Aggregate(filename, 0, (h, c) => unchecked(h * 31 + c)).ToString(); // Mono の string.GetHashCode と同じ値（.NET の値は実行ごとに変わる）

        string path = _persistentDataPath + filename + ".bytes";

        return path;
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="data">データ</param>
    /// <param name="path">ファイルパス</param>
    public static void save(string data, string path)
    {
        try
        {
            // 暗号化
            string encryption = AesCryptGraphy.encryptRJ256(data, null, null);

            // 保存
            makeDirectory(path);
            // Overwrites any existing file. An exception from encrypting or writing is caught and
            // dropped, so the caller cannot tell success from failure.
            File.WriteAllText(path, encryption);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    /// <param name="path">ファイルパス</param>
    /// <returns>読み込んだデータ(復号済み)</returns>
    public static string load(string path)
    {
        // Stays null when the file is missing or empty, or when any read or decrypt step throws.
        string str = null;
        try
        {
            // ファイルがあったら
            if (File.Exists(path))
            {
                string data = File.ReadAllText(path);
                if ( !string.IsNullOrEmpty( data ) )
                {
                    // 文字列を取得して戻す
                    str = AesCryptGraphy.DecryptRJ256(data, null, null);
                }
            }
        }
        catch (Exception)
        {
        }

        return str;
    }

    public static void makeDirectory(string path)
    {
        var dirName = Path.GetDirectoryName(path);
        if (Directory.Exists(dirName))
        {
            return;
        }

        Directory.CreateDirectory(dirName);
    }

    public static void removeFile(string path)
    {
        if (FileExists(path))
        {
            File.Delete(path);
        }
    }

    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }
}
