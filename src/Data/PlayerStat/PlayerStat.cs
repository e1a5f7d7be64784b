using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Data")]
public class PlayerTableData
{
    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public PlayerTableDataSetEntity[] Data
    {
        get { return _Row.ToArray(); }
        set { _Row = new List<PlayerTableDataSetEntity>(value); }
    }
	
	List<PlayerTableDataSetEntity>	_Row	= new List<PlayerTableDataSetEntity>();
}
