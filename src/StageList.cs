using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Data")]
public class StageListData
{
    /// <summary>
    /// Initialised empty, so if the XML has no Fields element, Data has Length 0 instead of being
    /// null.
    /// </summary>
    private List<StageListDataSetEntity> _Row = new List<StageListDataSetEntity>();
    /// <summary>
    /// XML에 기록 된 cfgStageList 필드에 대한 i번째 col 가져 오기/설정 하기
    /// </summary>
    [XmlArray("Fields")]
    [XmlArrayItem("DataSet")]
    public StageListDataSetEntity[] Data
    {
        // Each read returns a new copy from ToArray. A loop calling GetX(i) for i up to GetSize()
        // therefore copies the list twice per step. The entities inside the copy are the same
        // objects the table holds.
        get {
            return _Row.ToArray();
        }
        // The deserializer assigns the complete DataSet array here in one call. The list is built
        // from a copy of it, and passing null throws ArgumentNullException.
        set {
            _Row = new List<StageListDataSetEntity>(value);
        }
    }
}

/// <summary>
/// All fields are raw attribute strings, and a missing attribute gives null. Attribute names must
/// match the XML exactly, as written below. XmlRoot applies only if an entity is serialized alone;
/// within StageListData the element name comes from XmlArrayItem.
/// </summary>
[XmlRoot("DataSet")]
public class StageListDataSetEntity
{
    
    
    /// <summary>
    /// ID 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("ID")]
    public string cID { get; set;
    }
    
    /// <summary>
    /// Episode 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("Episode")]
    public string cEpisode { get; set;
    }
    
    /// <summary>
    /// Stage 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("Stage")]
    public string cStage { get; set;
    }
    
    /// <summary>
    /// NormalGateHP 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("NormalGateHP")]
    public string cNormalGateHP { get; set;
    }
    
    /// <summary>
    /// HardGateHP 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HardGateHP")]
    public string cHardGateHP { get; set;
    }
    
    /// <summary>
    /// HellGateHP 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HellGateHP")]
    public string cHellGateHP { get; set;
    }
    
    /// <summary>
    /// NormalRemindMinLv 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("NormalRemindMinLv")]
    public string cNormalRemindMinLv { get; set;
    }
    
    /// <summary>
    /// NormalRemindMaxLv 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("NormalRemindMaxLv")]
    public string cNormalRemindMaxLv { get; set;
    }
    
    /// <summary>
    /// HardRemindMinLv 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HardRemindMinLv")]
    public string cHardRemindMinLv { get; set;
    }
    
    /// <summary>
    /// HardRemindMaxLv 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HardRemindMaxLv")]
    public string cHardRemindMaxLv { get; set;
    }
    
    /// <summary>
    /// HardReqRank 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HardReqRank")]
    public string cHardReqRank { get; set;
    }
    
    /// <summary>
    /// HellRemidMinLv 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HellRemidMinLv")]
    public string cHellRemidMinLv { get; set;
    }
    
    /// <summary>
    /// HellRemindMaxLv 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HellRemindMaxLv")]
    public string cHellRemindMaxLv { get; set;
    }
    
    /// <summary>
    /// HellReqRank 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HellReqRank")]
    public string cHellReqRank { get; set;
    }
    
    /// <summary>
    /// HellOpenMsgE 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HellOpenMsgE")]
    public string cHellOpenMsgE { get; set;
    }
    
    /// <summary>
    /// HellOpenMsgK 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HellOpenMsgK")]
    public string cHellOpenMsgK { get; set;
    }
}

/// <summary>
/// 탭으로 구분된 텍스트와 유사한 XML 파일에서 읽은 XMLDocument에 사용 되고 
/// 그 안의 데이터는 한번에 하나의 유니티 오브젝트의 일련번호에 따른 연산으로 읽혀집니다 .
/// </summary>
public class StageList
{
    public TextAsset _XMLData;
    public StageListData _Data;
    #region Bulders
        #region Load
    /// <summary>
    /// An asset set on _XMLData beforehand takes priority over Resources. If neither yields an
    /// asset, the failure is logged and _Data is left untouched, null on the first call, so later
    /// getters throw NullReferenceException.
    /// </summary>
    public void Load()
    {
        if(null == _XMLData) _XMLData = Resources.Load("XML/StageList") as TextAsset;
        if(null == _XMLData) {
            Debug.LogError("Resources.Load(XML/StageList) XML Load Failed!!");
            return ;
        }
        
        string xmlText = _XMLData.text;
        // Deserialize throws InvalidOperationException on malformed XML, and _Data then keeps its
        // previous value.
        XmlSerializer deserializer = new XmlSerializer(typeof(StageListData));
        TextReader textReader = new StringReader(xmlText);
        
        _Data = deserializer.Deserialize(textReader) as StageListData;
    }
        #endregion
    
        #region Size
    public int GetSize()
    {
        return _Data.Data.Length;
    }
        #endregion
    
        #region GetArray
    public StageListDataSetEntity[] GetArray()
    {
        return _Data.Data;
    }
        #endregion
    
        #region Get
    public StageListDataSetEntity Get(int Idx)
    {
        // Idx is zero based and must be below GetSize(), or IndexOutOfRangeException is thrown.
        return _Data.Data[Idx];
    }
        #endregion
        
        #region GetID
    public string GetID (int Idx)
    {
        return _Data.Data[Idx].cID;
    }
        #endregion
        
        #region GetEpisode
    public string GetEpisode (int Idx)
    {
        return _Data.Data[Idx].cEpisode;
    }
        #endregion
        
        #region GetStage
    public string GetStage (int Idx)
    {
        return _Data.Data[Idx].cStage;
    }
        #endregion
        
        #region GetNormalGateHP
    public string GetNormalGateHP (int Idx)
    {
        return _Data.Data[Idx].cNormalGateHP;
    }
        #endregion
        
        #region GetHardGateHP
    public string GetHardGateHP (int Idx)
    {
        return _Data.Data[Idx].cHardGateHP;
    }
        #endregion
        
        #region GetHellGateHP
    public string GetHellGateHP (int Idx)
    {
        return _Data.Data[Idx].cHellGateHP;
    }
        #endregion
        
        #region GetNormalRemindMinLv
    public string GetNormalRemindMinLv (int Idx)
    {
        return _Data.Data[Idx].cNormalRemindMinLv;
    }
        #endregion
        
        #region GetNormalRemindMaxLv
    public string GetNormalRemindMaxLv (int Idx)
    {
        return _Data.Data[Idx].cNormalRemindMaxLv;
    }
        #endregion
        
        #region GetHardRemindMinLv
    public string GetHardRemindMinLv (int Idx)
    {
        return _Data.Data[Idx].cHardRemindMinLv;
    }
        #endregion
        
        #region GetHardRemindMaxLv
    public string GetHardRemindMaxLv (int Idx)
    {
        return _Data.Data[Idx].cHardRemindMaxLv;
    }
        #endregion
        
        #region GetHardReqRank
    public string GetHardReqRank (int Idx)
    {
        return _Data.Data[Idx].cHardReqRank;
    }
        #endregion
        
        #region GetHellRemidMinLv
    /// <summary>
    /// Reads the attribute spelled HellRemidMinLv, which differs from HellRemindMaxLv. Renaming
    /// only the XML or only the property leaves this value null.
    /// </summary>
    public string GetHellRemidMinLv (int Idx)
    {
        return _Data.Data[Idx].cHellRemidMinLv;
    }
        #endregion
        
        #region GetHellRemindMaxLv
    public string GetHellRemindMaxLv (int Idx)
    {
        return _Data.Data[Idx].cHellRemindMaxLv;
    }
        #endregion
        
        #region GetHellReqRank
    public string GetHellReqRank (int Idx)
    {
        return _Data.Data[Idx].cHellReqRank;
    }
        #endregion
        
        #region GetHellOpenMsgE
    public string GetHellOpenMsgE (int Idx)
    {
        return _Data.Data[Idx].cHellOpenMsgE;
    }
        #endregion
        
        #region GetHellOpenMsgK
    public string GetHellOpenMsgK (int Idx)
    {
        return _Data.Data[Idx].cHellOpenMsgK;
    }
        #endregion
    
    #endregion
}
