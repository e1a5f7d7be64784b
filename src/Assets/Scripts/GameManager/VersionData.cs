using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 세이브 파일의 버전 (persistentDataPath/Version.xml)
/// </summary>
[XmlRoot("Version")]
public class VersionEntity
{
    [XmlAttribute("Version")]
    public string _Version = string.Empty;
}

/// <summary>
/// 세이브를 쓴 게임 버전. 버전이 다르면 VersionManager 가 세이브를 올려준다.
/// </summary>
public class VersionData
{
    public static string s_VERSION_FILENAME = "Version.xml";

    public VersionEntity _Ver;

    public void Initialize()
    {
        _Ver = new VersionEntity();
    }

    // 버전 파일이 아직 없으면(첫 실행) false
    public bool LoadXML()
    {
        VersionEntity Ver;
        if (!GameSaveLoad.ReadXML(s_VERSION_FILENAME, out Ver))
        {
            return false;
        }

        _Ver = Ver;
        return true;
    }

    // GameSaveLoad 가 세이브를 쓸때 같이 기록
    public bool Save(string Version)
    {
        VersionEntity Ver = new VersionEntity();
        Ver._Version = Version;

        if (!GameSaveLoad.WriteXML(s_VERSION_FILENAME, Ver))
        {
            cUtility.Error("VersionData::Save - WriteXML(", s_VERSION_FILENAME, ") Failed!");
            return false;
        }

        _Ver = Ver;
        return true;
    }
}
