using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Data")]
public class SkillListData
{
    /// <summary>
    /// Starts as an empty list, so a document with no Fields element gives a Length of 0 rather
    /// than null.
    /// </summary>
    private List<SkillListDataSetEntity> _Row = new List<SkillListDataSetEntity>();
    /// <summary>
    /// XML에 기록 된 cfgSkillList 필드에 대한 i번째 col 가져 오기/설정 하기
    /// </summary>
    [XmlArray("Fields")]
    [XmlArrayItem("DataSet")]
    public SkillListDataSetEntity[] Data
    {
        // ToArray builds a fresh copy on every read, so each GetSize, Get or GetX call copies the
        // whole list. Replacing a slot in the returned array never changes the table. Editing the
        // entity in that slot does, because entities are shared, not cloned. When looping, read
        // the array once into a local.
        get {
            return _Row.ToArray();
        }
        // XmlSerializer fills an array property by building the whole array and assigning it here
        // once. The list is copied, so later edits to the passed array do not reach _Row. A null
        // value throws ArgumentNullException.
        set {
            _Row = new List<SkillListDataSetEntity>(value);
        }
    }
}

/// <summary>
/// Every attribute is stored as its raw string, and one absent from a row leaves the property null.
/// XmlRoot only counts when an entity is serialized on its own; inside SkillListData each element
/// is named DataSet by XmlArrayItem.
/// </summary>
[XmlRoot("DataSet")]
public class SkillListDataSetEntity
{
    
    
    /// <summary>
    /// Type 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("Type")]
    public string cType { get; set;
    }
    
    /// <summary>
    /// NameK 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("NameK")]
    public string cNameK { get; set;
    }
    
    /// <summary>
    /// NameE 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("NameE")]
    public string cNameE { get; set;
    }
    
    /// <summary>
    /// IsMaxSkill 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("IsMaxSkill")]
    public string cIsMaxSkill { get; set;
    }
    
    /// <summary>
    /// AddAuraRange 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("AddAuraRange")]
    public string cAddAuraRange { get; set;
    }
    
    /// <summary>
    /// AddAttRate 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("AddAttRate")]
    public string cAddAttRate { get; set;
    }
    
    /// <summary>
    /// AddAttSpeedRate 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("AddAttSpeedRate")]
    public string cAddAttSpeedRate { get; set;
    }
    
    /// <summary>
    /// HolyFreeze 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HolyFreeze")]
    public string cHolyFreeze { get; set;
    }
    
    /// <summary>
    /// SkillPointRequire 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("SkillPointRequire")]
    public string cSkillPointRequire { get; set;
    }
    
    /// <summary>
    /// SkillRange 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("SkillRange")]
    public string cSkillRange { get; set;
    }
    
    /// <summary>
    /// SkillAttack 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("SkillAttack")]
    public string cSkillAttack { get; set;
    }
    
    /// <summary>
    /// SkillGage 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("SkillGage")]
    public string cSkillGage { get; set;
    }
    
    /// <summary>
    /// HoldTime 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("HoldTime")]
    public string cHoldTime { get; set;
    }
    
    /// <summary>
    /// DescE 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("DescE")]
    public string cDescE { get; set;
    }
    
    /// <summary>
    /// DescK 필드에 대한 i번째 데이터 가져 오기/설정 하기
    /// </summary>
    [XmlAttribute("DescK")]
    public string cDescK { get; set;
    }
}

/// <summary>
/// 탭으로 구분된 텍스트와 유사한 XML 파일에서 읽은 XMLDocument에 사용 되고 
/// 그 안의 데이터는 한번에 하나의 유니티 오브젝트의 일련번호에 따른 연산으로 읽혀집니다 .
/// </summary>
public class SkillList
{
    public TextAsset _XMLData;
    public SkillListData _Data;
    #region Bulders
        #region Load
    /// <summary>
    /// Uses an asset already set on _XMLData, otherwise loads one from Resources. If both fail, it
    /// logs and returns, leaving _Data as it was, which is null before the first successful load.
    /// Getters called after that throw NullReferenceException.
    /// </summary>
    public void Load()
    {
        if(null == _XMLData) _XMLData = Resources.Load("XML/SkillList") as TextAsset;
        if(null == _XMLData) {
            Debug.LogError("Resources.Load(XML/SkillList) XML Load Failed!!");
            return ;
        }
        
        string xmlText = _XMLData.text;
        // Invalid XML makes Deserialize throw InvalidOperationException, which propagates out of
        // Load.
        XmlSerializer deserializer = new XmlSerializer(typeof(SkillListData));
        TextReader textReader = new StringReader(xmlText);
        
        _Data = deserializer.Deserialize(textReader) as SkillListData;
    }
        #endregion
    
        #region Size
    public int GetSize()
    {
        return _Data.Data.Length;
    }
        #endregion
    
        #region GetArray
    public SkillListDataSetEntity[] GetArray()
    {
        return _Data.Data;
    }
        #endregion
    
        #region Get
    /// <summary>
    /// Idx must be in 0 to GetSize()-1, or IndexOutOfRangeException is thrown.
    /// </summary>
    public SkillListDataSetEntity Get(int Idx)
    {
        return _Data.Data[Idx];
    }
        #endregion
        
        #region GetType
    /// <summary>
    /// This overload takes an index and does not hide object.GetType(). A call with no argument
    /// still returns the runtime type.
    /// </summary>
    public string GetType (int Idx)
    {
        return _Data.Data[Idx].cType;
    }
        #endregion
        
        #region GetNameK
    public string GetNameK (int Idx)
    {
        return _Data.Data[Idx].cNameK;
    }
        #endregion
        
        #region GetNameE
    public string GetNameE (int Idx)
    {
        return _Data.Data[Idx].cNameE;
    }
        #endregion
        
        #region GetIsMaxSkill
    public string GetIsMaxSkill (int Idx)
    {
        return _Data.Data[Idx].cIsMaxSkill;
    }
        #endregion
        
        #region GetAddAuraRange
    public string GetAddAuraRange (int Idx)
    {
        return _Data.Data[Idx].cAddAuraRange;
    }
        #endregion
        
        #region GetAddAttRate
    public string GetAddAttRate (int Idx)
    {
        return _Data.Data[Idx].cAddAttRate;
    }
        #endregion
        
        #region GetAddAttSpeedRate
    public string GetAddAttSpeedRate (int Idx)
    {
        return _Data.Data[Idx].cAddAttSpeedRate;
    }
        #endregion
        
        #region GetHolyFreeze
    public string GetHolyFreeze (int Idx)
    {
        return _Data.Data[Idx].cHolyFreeze;
    }
        #endregion
        
        #region GetSkillPointRequire
    public string GetSkillPointRequire (int Idx)
    {
        return _Data.Data[Idx].cSkillPointRequire;
    }
        #endregion
        
        #region GetSkillRange
    public string GetSkillRange (int Idx)
    {
        return _Data.Data[Idx].cSkillRange;
    }
        #endregion
        
        #region GetSkillAttack
    public string GetSkillAttack (int Idx)
    {
        return _Data.Data[Idx].cSkillAttack;
    }
        #endregion
        
        #region GetSkillGage
    public string GetSkillGage (int Idx)
    {
        return _Data.Data[Idx].cSkillGage;
    }
        #endregion
        
        #region GetHoldTime
    public string GetHoldTime (int Idx)
    {
        return _Data.Data[Idx].cHoldTime;
    }
        #endregion
        
        #region GetDescE
    public string GetDescE (int Idx)
    {
        return _Data.Data[Idx].cDescE;
    }
        #endregion
        
        #region GetDescK
    public string GetDescK (int Idx)
    {
        return _Data.Data[Idx].cDescK;
    }
        #endregion
    
    #endregion
}
