/*
 * Root of the wave XML: each DataSet element inside Fields becomes a row. Each read of Data
 * returns a fresh array copy.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("Data")]
public class WaveListData
{
    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public WaveListDataSetEntity[] Data
    {
        get { return _Row.ToArray(); }
        set { _Row = new List<WaveListDataSetEntity>(value); }
    }
    private List<WaveListDataSetEntity> _Row = new List<WaveListDataSetEntity>();
}
