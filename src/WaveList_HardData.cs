/*
 * Has the same layout as WaveListData, for the hard wave table: DataSet rows inside Fields. Each
 * read of Data returns a new array copy.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("Data")]
public class WaveList_HardData
{
    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public WaveList_HardDataSetEntity[] Data
    {
        get { return _Row.ToArray(); }
        set { _Row = new List<WaveList_HardDataSetEntity>(value); }
    }
    private List<WaveList_HardDataSetEntity> _Row = new List<WaveList_HardDataSetEntity>();
}
