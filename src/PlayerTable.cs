using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Each value is kept as the raw attribute string. An attribute missing from a row leaves its
/// property null, so callers must parse and null-check.
/// </summary>
[XmlRoot("DataSet")]
public class PlayerTableDataSetEntity
{
    
    
    /// <summary>
    /// Level 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("Level")]
    public string cLevel { get; set;
    }
    
    /// <summary>
    /// Exp 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("Exp")]
    public string cExp { get; set;
    }
    
    /// <summary>
    /// MaxMP 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("MaxMP")]
    public string cMaxMP { get; set;
    }
    
    /// <summary>
    /// AddSP 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("AddSP")]
    public string cAddSP { get; set;
    }
}

/// <summary>
/// 탭으로 구분된 텍스트와 유사한 XML 파일에서 읽은 XMLDocument에 사용 되고 
/// 그 안의 데이터는 한번에 하나의 유니티 오브젝트의 일련번호에 따른 연산으로 읽혀집니다 .
/// </summary>
public class PlayerTable
{
    public TextAsset _XMLData;
    public PlayerTableData _Data;
    #region Bulders
        #region Load
    /// <summary>
    /// An asset already assigned to _XMLData, for example in the Inspector, is used as is;
    /// otherwise it is loaded from Resources. If neither gives one, the error is only logged and
    /// _Data keeps its earlier value. That value is null on the first call, so every getter then
    /// throws NullReferenceException.
    /// </summary>
    public void Load()
    {
        if(null == _XMLData) _XMLData = Resources.Load("XML/PlayerTable") as TextAsset;
        if(null == _XMLData) {
            Debug.LogError("Resources.Load(XML/PlayerTable) XML Load Failed!!");
            return ;
        }
        
        string xmlText = _XMLData.text;
        // Malformed XML makes Deserialize throw InvalidOperationException out of Load, and _Data
        // is left unchanged.
        XmlSerializer deserializer = new XmlSerializer(typeof(PlayerTableData));
        TextReader textReader = new StringReader(xmlText);
        
        _Data = deserializer.Deserialize(textReader) as PlayerTableData;
    }
        #endregion
    
        #region Size
    public int GetSize()
    {
        return _Data.Data.Length;
    }
        #endregion
    
        #region GetArray
    public PlayerTableDataSetEntity[] GetArray()
    {
        return _Data.Data;
    }
        #endregion
    
        #region Get
    public PlayerTableDataSetEntity Get(int Idx)
    {
        // Idx is zero based. Any value outside 0 to GetSize()-1 throws IndexOutOfRangeException.
        return _Data.Data[Idx];
    }
        #endregion
        
        #region GetLevel
    public string GetLevel (int Idx)
    {
        return _Data.Data[Idx].cLevel;
    }
        #endregion
        
        #region GetExp
    public string GetExp (int Idx)
    {
        return _Data.Data[Idx].cExp;
    }
        #endregion
        
        #region GetMaxMP
    public string GetMaxMP (int Idx)
    {
        return _Data.Data[Idx].cMaxMP;
    }
        #endregion
        
        #region GetAddSP
    public string GetAddSP (int Idx)
    {
        return _Data.Data[Idx].cAddSP;
    }
        #endregion
    
    #endregion
}
