using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The root, Fields and DataSet names must match the elements of XML/TowerList, or Deserialize
/// throws or gives no rows.
/// </summary>
[XmlRoot("Data")]
public class TowerListData
{
    private List<TowerListDataSetEntity> _Row = new List<TowerListDataSetEntity>();
    /// <summary>
    /// XML에 기록 된 TowerList 필드에 대한 i번째 col 가져 오기/설정 하기
    /// </summary>
    [XmlArray("Fields")]
    [XmlArrayItem("DataSet")]
    public TowerListDataSetEntity[] Data
    {
        get {
            // Each read copies the rows into a new array, so storing into a slot of that array
            // never reaches _Row. Changing a field of an entity in it does reach _Row.
            return _Row.ToArray();
        }
        set {
            // The rows are copied from the given array, so later changes to that array's slots do
            // not reach them.
            _Row = new List<TowerListDataSetEntity>(value);
        }
    }
}

/// <summary>
/// Every column is kept as a string, and callers parse any numbers. An attribute missing from a row
/// leaves its property null.
/// </summary>
[XmlRoot("DataSet")]
public class TowerListDataSetEntity
{
    
    
    /// <summary>
    /// Type 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("Type")]
    public string cType { get; set;
    }
    
    /// <summary>
    /// Level 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("Level")]
    public string cLevel { get; set;
    }
    
    /// <summary>
    /// NameE 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("NameE")]
    public string cNameE { get; set;
    }
    
    /// <summary>
    /// NameK 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("NameK")]
    public string cNameK { get; set;
    }
    
    /// <summary>
    /// PrefabName 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("PrefabName")]
    public string cPrefabName { get; set;
    }
    
    /// <summary>
    /// MpCost 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("MpCost")]
    public string cMpCost { get; set;
    }
    
    /// <summary>
    /// Range 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("Range")]
    public string cRange { get; set;
    }
    
    /// <summary>
    /// Attack 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("Attack")]
    public string cAttack { get; set;
    }
    
    /// <summary>
    /// AttackSpeed 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("AttackSpeed")]
    public string cAttackSpeed { get; set;
    }
    
    /// <summary>
    /// RaceChange 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("RaceChange")]
    public string cRaceChange { get; set;
    }
    
    /// <summary>
    /// RaceChangeKill 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("RaceChangeKill")]
    public string cRaceChangeKill { get; set;
    }
    
    /// <summary>
    /// RaceChangeMP 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("RaceChangeMP")]
    public string cRaceChangeMP { get; set;
    }
    
    /// <summary>
    /// WarpCount 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("WarpCount")]
    public string cWarpCount { get; set;
    }
    
    /// <summary>
    /// AttackSound 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("AttackSound")]
    public string cAttackSound { get; set;
    }
    
    /// <summary>
    /// UpgradeSound 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("UpgradeSound")]
    public string cUpgradeSound { get; set;
    }
    
    /// <summary>
    /// SellSound 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("SellSound")]
    public string cSellSound { get; set;
    }
}

/// <summary>
/// 탭으로 구분된 텍스트와 유사한 XML 파일에서 읽은 XMLDocument에 사용 되고 
/// 그 안의 데이터는 한번에 하나의 유니티 오브젝트의 일련번호에 따른 연산으로 읽혀집니다 .
/// </summary>
public class TowerList
{
    public TextAsset _XMLData;
    public TowerListData _Data;
    #region Bulders
        #region Load
    public void Load()
    {
        // Resources.Load runs only when no asset has been assigned. It gives null if the resource
        // is missing, and the cast gives null if the resource is not a TextAsset.
        if(null == _XMLData) _XMLData = Resources.Load("XML/TowerList") as TextAsset;
        if(null == _XMLData) {
            // On failure _Data keeps its old value, which is null before the first load. GetSize
            // and Get then throw NullReferenceException.
            Debug.LogError("Resources.Load(XML/TowerList) XML Load Failed!!");
            return ;
        }
        
        string xmlText = _XMLData.text;
        XmlSerializer deserializer = new XmlSerializer(typeof(TowerListData));
        TextReader textReader = new StringReader(xmlText);
        
        // Malformed XML makes Deserialize throw InvalidOperationException, which is not caught
        // here. A root element of another type gives null through the cast.
        _Data = deserializer.Deserialize(textReader) as TowerListData;
    }
        #endregion
    
        #region Size
    public int GetSize()
    {
        // Each call copies all rows, so call it once before a loop rather than in the loop's
        // condition.
        return _Data.Data.Length;
    }
        #endregion
    
        #region Get
    public TowerListDataSetEntity Get(int Idx)
    {
        // Idx is zero-based, and one outside 0..GetSize()-1 throws. Each call copies every row, so
        // a loop over Get costs time quadratic in the row count.
        return _Data.Data[Idx];
    }
        #endregion
    
    #endregion
}
