/*
 * One row of the hard wave XML, with the same attributes as WaveListDataSetEntity. Each value is
 * kept as the raw attribute string, and a missing attribute leaves its property null.
 */
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("DataSet")]
public class WaveList_HardDataSetEntity
{
    /// <summary>
    /// Episode, Stage and Wave together identify the row within the hard table.
    /// </summary>
    [XmlAttribute("Episode")]		public string cEpisode			{ get { return _Episode; }		set { _Episode = value; } }
    [XmlAttribute("Stage")]			public string cStage			{ get { return _Stage; }		set { _Stage = value; } }
    [XmlAttribute("Wave")]			public string cWave			    { get { return _Wave; }		    set { _Wave = value; } }
	/// <summary>
	/// The factors are stored unparsed; the reader chooses the culture and the range.
	/// </summary>
	[XmlAttribute("HPFactor")]		public string cHPFactor			{ get { return _HPFactor; }		 set { _HPFactor = value; } }
	[XmlAttribute("SpeedFactor")]	public string cSpeedFactor		{ get { return _SpeedFactor; }		 set { _SpeedFactor = value; } }
	[XmlAttribute("MPFactor")]		public string cMPFactor		    { get { return _MPFactor; }		 set { _MPFactor = value; } }
    /// <summary>
    /// Four resist factors, one per element name, each kept as text.
    /// </summary>
    [XmlAttribute("ElecResistFactor")] public string cElecResistFactor { get { return _ElecResistFactor; }	 set { _ElecResistFactor = value; } }
    [XmlAttribute("IceResistFactor")] public string cIceResistFactor { get { return _IceResistFactor; }	 set { _IceResistFactor = value; } }
    [XmlAttribute("FireResistFactor")] public string cFireResistFactor { get { return _FireResistFactor; }	 set { _FireResistFactor = value; } }
    [XmlAttribute("WindResistFactor")] public string cWindResistFactor { get { return _WindResistFactor; }	 set { _WindResistFactor = value; } }
	[XmlAttribute("ExpFactor")]		public string cExpFactor		{ get { return _ExpFactor; }		 set { _ExpFactor = value; } }
	[XmlAttribute("SkillGageFactor")]  public string cSkillGageFactor	{ get { return _SkillGageFactor; }	 set { _SkillGageFactor = value; } }
	/// <summary>
	/// There are three mob slots, and the attributes of each slot share its digit; for example,
	/// slot 3 is Mob3, Count3 and Interval3.
	/// </summary>
	[XmlAttribute("Mob1")]			public string cMob1			    { get { return _Mob1; }		 set { _Mob1 = value; } }
    [XmlAttribute("Count1")]		public string cCount1			{ get { return _Count1; }		 set { _Count1 = value; } }
	[XmlAttribute("Interval1")]		public string cInterval1		{ get { return _Interval1; }		 set { _Interval1 = value; } }
    [XmlAttribute("Mob2")]			public string cMob2			    { get { return _Mob2; }		 set { _Mob2 = value; } }
    [XmlAttribute("Count2")]		public string cCount2			{ get { return _Count2; }		 set { _Count2 = value; } }
	[XmlAttribute("Interval2")]		public string cInterval2		{ get { return _Interval2; }		 set { _Interval2 = value; } }
    [XmlAttribute("Mob3")]			public string cMob3			    { get { return _Mob3; }		 set { _Mob3 = value; } }
    [XmlAttribute("Count3")]		public string cCount3			{ get { return _Count3; }		 set { _Count3 = value; } }
	[XmlAttribute("Interval3")]		public string cInterval3		{ get { return _Interval3; }		 set { _Interval3 = value; } }

    /// <summary>
    /// These private fields are reached only through the public read-write properties, which
    /// XmlSerializer needs in order to set the attributes.
    /// </summary>
    private string _Episode;
    private string _Stage;
    private string _Wave;
	private string _HPFactor;
	private string _SpeedFactor;
	private string _MPFactor;
    private string _ElecResistFactor;
    private string _IceResistFactor;
    private string _FireResistFactor;
    private string _WindResistFactor;
	private string _ExpFactor;
	private string _SkillGageFactor;
    private string _Mob1;
    private string _Count1;
    private string _Interval1;
    private string _Mob2;
    private string _Count2;
    private string _Interval2;
    private string _Mob3;
    private string _Count3;
    private string _Interval3;
}
