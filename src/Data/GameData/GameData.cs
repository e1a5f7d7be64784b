/*
 * Reads one XML text asset from Resources into an array of rows, and each row holds the game-wide
 * settings as raw strings. Load uses an asset assigned to _XMLData if there is one, and otherwise
 * loads the one at the fixed Resources path. It then deserializes the whole text into GameDataData
 * through XmlSerializer. Every getter indexes that deserialized array, so Load must have succeeded
 * before any of them is called. Turning the strings into numbers, sounds or enums is left to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[XmlRoot("Data")]
public class GameDataData
{
    /// <summary>
    /// Under the root &lt;Data&gt;, the serializer reads the &lt;Fields&gt; element and each
    /// &lt;DataSet&gt; child inside it, keeping the order the rows have in the file.
    /// </summary>
    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public GameDataDataSetEntity[] Data
    {
        // Each read copies the backing list into a new array. Repeated indexing therefore
        // allocates every time, and writes into the returned array are not stored back.
        get { return _Row.ToArray(); }
        // The deserialized rows arrive through this setter and are copied into a new list.
        set { _Row = new List<GameDataDataSetEntity>(value); }
    }
	
	List<GameDataDataSetEntity>	_Row	= new List<GameDataDataSetEntity>();
}

[XmlRoot("DataSet")]
public class GameDataDataSetEntity
{

    /// <summary>
    /// Each property maps one attribute of a DataSet element to a string. An attribute missing from
    /// the element leaves its field null.
    /// </summary>
    [XmlAttribute("Version")]
    public string cVersion
    {
        get
        {
            return _Version;
        }
        set
        {
            _Version = value;
        }
    }

    [XmlAttribute("StartLevel")]
    public string cStartLevel
    {
        get
        {
            return _StartLevel;
        }
        set
        {
            _StartLevel = value;
        }
    }

    [XmlAttribute("StartExp")]
    public string cStartExp
    {
        get
        {
            return _StartExp;
        }
        set
        {
            _StartExp = value;
        }
    }

    [XmlAttribute("LanguageDefault")]
    public string cLanguageDefault
    {
        get
        {
            return _LanguageDefault;
        }
        set
        {
            _LanguageDefault = value;
        }
    }

    [XmlAttribute("ImmuneWave")]
    public string cImmuneWave
    {
        get
        {
            return _ImmuneWave;
        }
        set
        {
            _ImmuneWave = value;
        }
    }

    [XmlAttribute("Speedwave")]
    public string cSpeedwave
    {
        get
        {
            return _Speedwave;
        }
        set
        {
            _Speedwave = value;
        }
    }

    [XmlAttribute("BossWave")]
    public string cBossWave
    {
        get
        {
            return _BossWave;
        }
        set
        {
            _BossWave = value;
        }
    }

    [XmlAttribute("NormalWaveBGM")]
    public string cNormalWaveBGM
    {
        get
        {
            return _NormalWaveBGM;
        }
        set
        {
            _NormalWaveBGM = value;
        }
    }

    [XmlAttribute("ImmuneWaveSound")]
    public string cImmuneWaveSound
    {
        get
        {
            return _ImmuneWaveSound;
        }
        set
        {
            _ImmuneWaveSound = value;
        }
    }

    [XmlAttribute("SpeedWaveSound")]
    public string cSpeedWaveSound
    {
        get
        {
            return _SpeedWaveSound;
        }
        set
        {
            _SpeedWaveSound = value;
        }
    }

    [XmlAttribute("BossWaveSound")]
    public string cBossWaveSound
    {
        get
        {
            return _BossWaveSound;
        }
        set
        {
            _BossWaveSound = value;
        }
    }
    
	string     _Version;
	string     _StartLevel;
	string     _StartExp;
	string     _LanguageDefault;
	string     _ImmuneWave;
	string     _Speedwave;
	string     _BossWave;
	string     _NormalWaveBGM;
	string     _ImmuneWaveSound;
	string     _SpeedWaveSound;
	string     _BossWaveSound;
}

public class GameData
{
    /// <summary>
    /// If an asset is assigned here before Load runs, it is used and the Resources path is not
    /// tried.
    /// </summary>
    public TextAsset        _XMLData;
    public GameDataData     _Data;

    public void Load()
    {
        if ( null == _XMLData )
        {
            _XMLData = Resources.Load("XML/GameData") as TextAsset;
        }

		// Reached when neither the assigned asset nor the Resources path gives a TextAsset. Load
		// then returns without touching _Data, which stays null on a first load, so later getters
		// would throw.
		if ( null == _XMLData )
		{
			Debug.LogError( "Resources.Load(XML/GameData) XML Load Failed!!" );
			return;
		}
		
        String xmlString     = _XMLData.text;
        XmlSerializer x      = new XmlSerializer(typeof(GameDataData));
        StringReader r       = new StringReader(xmlString);
        // Malformed XML makes Deserialize throw rather than return null. The 'as' cast yields null
        // only for a result of another type.
        _Data                = x.Deserialize(r) as GameDataData;
    }
        
	/// <summary>
	/// Every accessor here reads through the Data property, so each call copies the row list before
	/// indexing. An Idx outside 0 to GetSize()-1 throws.
	/// </summary>
	public int GetSize()
	{
		return _Data.Data.Length;
	}
	public GameDataDataSetEntity[] GetArray()
	{
		return _Data.Data;
	}
	public GameDataDataSetEntity Get( int Idx )
	{
		return _Data.Data[Idx];
	}
	
	public string				GetVersion( int Idx )
	{
		return _Data.Data[Idx].cVersion;
	}
	public string				GetStartLevel( int Idx )
	{
		return _Data.Data[Idx].cStartLevel;
	}
	public string				GetStartExp( int Idx )
	{
		return _Data.Data[Idx].cStartExp;
	}
	public string				GetLanguageDefault( int Idx )
	{
		return _Data.Data[Idx].cLanguageDefault;
	}
	public string				GetImmuneWave( int Idx )
	{
		return _Data.Data[Idx].cImmuneWave;
	}
	public string				GetSpeedwave( int Idx )
	{
		return _Data.Data[Idx].cSpeedwave;
	}
	public string				GetBossWave( int Idx )
	{
		return _Data.Data[Idx].cBossWave;
	}
	public string				GetNormalWaveBGM( int Idx )
	{
		return _Data.Data[Idx].cNormalWaveBGM;
	}
	public string				GetImmuneWaveSound( int Idx )
	{
		return _Data.Data[Idx].cImmuneWaveSound;
	}
	public string				GetSpeedWaveSound( int Idx )
	{
		return _Data.Data[Idx].cSpeedWaveSound;
	}
	public string				GetBossWaveSound( int Idx )
	{
		return _Data.Data[Idx].cBossWaveSound;
	}
}
