/*
 * Maps an XML root named Data whose Fields element holds DataSet rows; the Data property copies
 * the private list both when it is read and when it is set.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("Data")]
public class WaveList_HellData
{
    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public WaveList_HellDataSetEntity[] Data
    {
        get { return _Row.ToArray(); }
        set { _Row = new List<WaveList_HellDataSetEntity>(value); }
    }
    private List<WaveList_HellDataSetEntity> _Row = new List<WaveList_HellDataSetEntity>();
}
