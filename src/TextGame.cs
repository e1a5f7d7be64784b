using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Data")]
public class TextGameData
{
    /// <summary>
    /// Empty by default, so a file without Fields yields zero rows, not null.
    /// </summary>
    private List<TextGameDataSetEntity> _Row = new List<TextGameDataSetEntity>();
    /// <summary>
    /// XML에 기록 된 textGame 필드에 대한 i번째 col 가져 오기/설정 하기
    /// </summary>
    [XmlArray("Fields")]
    [XmlArrayItem("DataSet")]
    public TextGameDataSetEntity[] Data
    {
        // ToArray copies the list on every call, so cache the result when looping. The entities
        // are shared with the table.
        get {
            return _Row.ToArray();
        }
        // The deserializer hands over the full DataSet array once. The list copies it, and a null
        // value throws ArgumentNullException.
        set {
            _Row = new List<TextGameDataSetEntity>(value);
        }
    }
}

[XmlRoot("DataSet")]
public class TextGameDataSetEntity
{
    
    
    /// <summary>
    /// TargetObject 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("TargetObject")]
    public string cTargetObject { get; set;
    }
    
    /// <summary>
    /// Ko 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("Ko")]
    public string cKo { get; set;
    }
    
    /// <summary>
    /// En 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("En")]
    public string cEn { get; set;
    }
}

/// <summary>
/// 탭으로 구분된 텍스트와 유사한 XML 파일에서 읽은 XMLDocument에 사용 되고 
/// 그 안의 데이터는 한번에 하나의 유니티 오브젝트의 일련번호에 따른 연산으로 읽혀집니다 .
/// </summary>
public class TextGame
{
    public TextAsset _XMLData;
    public TextGameData _Data;
    #region Bulders
        #region Load
    /// <summary>
    /// An asset already in _XMLData is reused; otherwise it is loaded from Resources. If that
    /// fails, the error is logged and _Data stays null on the first call, so later getters throw
    /// NullReferenceException.
    /// </summary>
    public void Load()
    {
        if(null == _XMLData) _XMLData = Resources.Load("XML/TextGame") as TextAsset;
        if(null == _XMLData) {
            Debug.LogError("Resources.Load(XML/TextGame) XML Load Failed!!");
            return ;
        }
        
        string xmlText = _XMLData.text;
        XmlSerializer deserializer = new XmlSerializer(typeof(TextGameData));
        TextReader textReader = new StringReader(xmlText);
        
        _Data = deserializer.Deserialize(textReader) as TextGameData;
    }
        #endregion
    
        #region Size
    public int GetSize()
    {
        return _Data.Data.Length;
    }
        #endregion
    
        #region GetArray
    public TextGameDataSetEntity[] GetArray()
    {
        return _Data.Data;
    }
        #endregion
    
        #region Get
    public TextGameDataSetEntity Get(int Idx)
    {
        // Idx runs from 0 to GetSize()-1; anything outside throws IndexOutOfRangeException.
        return _Data.Data[Idx];
    }
        #endregion
        
        #region GetTargetObject
    public string GetTargetObject (int Idx)
    {
        return _Data.Data[Idx].cTargetObject;
    }
        #endregion
        
        #region GetKo
    public string GetKo (int Idx)
    {
        return _Data.Data[Idx].cKo;
    }
        #endregion
        
        #region GetEn
    public string GetEn (int Idx)
    {
        return _Data.Data[Idx].cEn;
    }
        #endregion
    
    #endregion
}
