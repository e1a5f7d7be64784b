/*
 * Keeps one continue string in memory and mirrors it in a file under persistentDataPath. Load
 * reads the file into _strData and reports whether it held anything. Save writes the string, or
 * deletes the file when given an empty one. It updates _strData only after the write or delete has
 * succeeded, so after a failed call the memory copy still matches the old file.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 이어하기 파일 (persistentDataPath/Continue.dat). 내용은 ContinueObject 의 문자열.
/// </summary>
public class ContinueData
{
    public static string s_CONTINUE_FILENAME = "Continue.dat";

    public string _strData = string.Empty;


    public void Initialize()
    {
        _strData = string.Empty;
    }

    // 이어하기 파일이 없거나 비었으면 false
    public bool Load()
    {
        _strData = string.Empty;

        string FilePath = GetFilePath();
        if (!File.Exists(FilePath))
        {
            return false;
        }

        try
        {
            // If the read throws, the assignment never happens and _strData stays empty, because
            // it was cleared at the start of Load.
            _strData = File.ReadAllText(FilePath);
        }
        catch (Exception e)
        {
            cUtility.Error("ContinueData::Load(", FilePath, ") Failed! ", e.Message);
            return false;
        }

        return false == cUtility.IsEmptyString(_strData);
    }

    // 빈 문자열이면 이어하기 파일을 지운다
    public void Save(string Data)
    {
        string FilePath = GetFilePath();

        try
        {
            if (cUtility.IsEmptyString(Data))
            {
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
                _strData = string.Empty;
                return;
            }

            // CreateDirectory does nothing when the folder already exists, so it can be called
            // before every write.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, Data);
        }
        catch (Exception e)
        {
            cUtility.Error("ContinueData::Save(", FilePath, ") Failed! ", e.Message);
            return;
        }

        _strData = Data;
    }

    string GetFilePath()
    {
        return Path.Combine(Application.persistentDataPath, s_CONTINUE_FILENAME);
    }
}
