using System.Collections.Generic;
using System.Xml.Serialization;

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
            return _Row.ToArray();
        }
        set {
            _Row = new List<TowerListDataSetEntity>(value);
        }
    }
}
