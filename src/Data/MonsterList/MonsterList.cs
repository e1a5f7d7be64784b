/*
 * Loads the monster table from an XML text asset under Resources and exposes each monster row by
 * its position in the file. MonsterListData is the XmlSerializer root: its Data property wraps a
 * list of MonsterListDataSetEntity rows. Each row carries one DataSet element's attributes as
 * unparsed strings. MonsterList.Load picks the asset (an assigned one first, the Resources path
 * otherwise), deserializes it, and stores the result in _Data, which every getter then reads. This
 * class offers positional access only and no lookup by the ID attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[XmlRoot("Data")]
public class MonsterListData
{
    /// <summary>
    /// Matches &lt;Data&gt;&lt;Fields&gt;&lt;DataSet .../&gt;...&lt;/Fields&gt;&lt;/Data&gt;. Rows
    /// keep their order from the file, and that order is what Idx counts in.
    /// </summary>
    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public MonsterListDataSetEntity[] Data
    {
        // A new array is built from the list on every read, so each getter call costs one copy of
        // all rows. Changes made to the returned array are not stored back.
        get { return _Row.ToArray(); }
        // Deserialized rows come in through this setter and are copied into a new list.
        set { _Row = new List<MonsterListDataSetEntity>(value); }
    }
	
	/// <summary>
	/// Starts empty, so an object that was never deserialized reports zero rows.
	/// </summary>
	List<MonsterListDataSetEntity>	_Row	= new List<MonsterListDataSetEntity>();
}

[XmlRoot("DataSet")]
public class MonsterListDataSetEntity
{

    /// <summary>
    /// Every attribute here is kept as the raw text from the file. Numeric ones such as HP, Speed,
    /// the resistances and Scale need parsing by the caller, and any attribute absent from a row
    /// reads as null.
    /// </summary>
    [XmlAttribute("ID")]
    public string cID
    {
        get
        {
            return _ID;
        }
        set
        {
            _ID = value;
        }
    }

    [XmlAttribute("NameE")]
    public string cNameE
    {
        get
        {
            return _NameE;
        }
        set
        {
            _NameE = value;
        }
    }

    [XmlAttribute("NameK")]
    public string cNameK
    {
        get
        {
            return _NameK;
        }
        set
        {
            _NameK = value;
        }
    }

    [XmlAttribute("HP")]
    public string cHP
    {
        get
        {
            return _HP;
        }
        set
        {
            _HP = value;
        }
    }

    [XmlAttribute("Speed")]
    public string cSpeed
    {
        get
        {
            return _Speed;
        }
        set
        {
            _Speed = value;
        }
    }

    [XmlAttribute("ElecResist")]
    public string cElecResist
    {
        get
        {
            return _ElecResist;
        }
        set
        {
            _ElecResist = value;
        }
    }

    [XmlAttribute("FireResist")]
    public string cFireResist
    {
        get
        {
            return _FireResist;
        }
        set
        {
            _FireResist = value;
        }
    }

    [XmlAttribute("IceResist")]
    public string cIceResist
    {
        get
        {
            return _IceResist;
        }
        set
        {
            _IceResist = value;
        }
    }

    [XmlAttribute("WindResist")]
    public string cWindResist
    {
        get
        {
            return _WindResist;
        }
        set
        {
            _WindResist = value;
        }
    }

    [XmlAttribute("MP")]
    public string cMP
    {
        get
        {
            return _MP;
        }
        set
        {
            _MP = value;
        }
    }

    [XmlAttribute("Exp")]
    public string cExp
    {
        get
        {
            return _Exp;
        }
        set
        {
            _Exp = value;
        }
    }

    [XmlAttribute("SkillGage")]
    public string cSkillGage
    {
        get
        {
            return _SkillGage;
        }
        set
        {
            _SkillGage = value;
        }
    }

    [XmlAttribute("Att")]
    public string cAtt
    {
        get
        {
            return _Att;
        }
        set
        {
            _Att = value;
        }
    }

    [XmlAttribute("Type")]
    public string cType
    {
        get
        {
            return _Type;
        }
        set
        {
            _Type = value;
        }
    }

    [XmlAttribute("Scale")]
    public string cScale
    {
        get
        {
            return _Scale;
        }
        set
        {
            _Scale = value;
        }
    }

    /// <summary>
    /// The three colour channels are separate attributes that are combined only by whoever reads
    /// them. Nothing here checks their range or format.
    /// </summary>
    [XmlAttribute("ColorR")]
    public string cColorR
    {
        get
        {
            return _ColorR;
        }
        set
        {
            _ColorR = value;
        }
    }

    [XmlAttribute("ColorG")]
    public string cColorG
    {
        get
        {
            return _ColorG;
        }
        set
        {
            _ColorG = value;
        }
    }

    [XmlAttribute("ColorB")]
    public string cColorB
    {
        get
        {
            return _ColorB;
        }
        set
        {
            _ColorB = value;
        }
    }

    [XmlAttribute("Prefab")]
    public string cPrefab
    {
        get
        {
            return _Prefab;
        }
        set
        {
            _Prefab = value;
        }
    }

    [XmlAttribute("AttackTargetNode")]
    public string cAttackTargetNode
    {
        get
        {
            return _AttackTargetNode;
        }
        set
        {
            _AttackTargetNode = value;
        }
    }

    [XmlAttribute("HpHeightOffset")]
    public string cHpHeightOffset
    {
        get
        {
            return _HpHeightOffset;
        }
        set
        {
            _HpHeightOffset = value;
        }
    }

    [XmlAttribute("MoveAni")]
    public string cMoveAni
    {
        get
        {
            return _MoveAni;
        }
        set
        {
            _MoveAni = value;
        }
    }

    [XmlAttribute("DeadAni")]
    public string cDeadAni
    {
        get
        {
            return _DeadAni;
        }
        set
        {
            _DeadAni = value;
        }
    }

    [XmlAttribute("DeadSound")]
    public string cDeadSound
    {
        get
        {
            return _DeadSound;
        }
        set
        {
            _DeadSound = value;
        }
    }

    [XmlAttribute("DamagedSound")]
    public string cDamagedSound
    {
        get
        {
            return _DamagedSound;
        }
        set
        {
            _DamagedSound = value;
        }
    }
    
	/// <summary>
	/// Backing fields for the properties above. XmlSerializer fills them only through the public
	/// properties, because it does not see private fields.
	/// </summary>
	string     _ID;
	string     _NameE;
	string     _NameK;
	string     _HP;
	string     _Speed;
	string     _ElecResist;
	string     _FireResist;
	string     _IceResist;
	string     _WindResist;
	string     _MP;
	string     _Exp;
	string     _SkillGage;
	string     _Att;
	string     _Type;
	string     _Scale;
	string     _ColorR;
	string     _ColorG;
	string     _ColorB;
	string     _Prefab;
	string     _AttackTargetNode;
	string     _HpHeightOffset;
	string     _MoveAni;
	string     _DeadAni;
	string     _DeadSound;
	string     _DamagedSound;
}

public class MonsterList
{
    /// <summary>
    /// An asset set here before Load takes priority; Resources.Load is tried only when this is
    /// null.
    /// </summary>
    public TextAsset        _XMLData;
    public MonsterListData     _Data;

    public void Load()
    {
        if ( null == _XMLData )
        {
            _XMLData = Resources.Load("XML/MonsterList") as TextAsset;
        }

		// Hit when neither source gives a TextAsset, including a Resources asset of another type,
		// which the 'as' cast turns into null. _Data then keeps its previous value, null on a
		// first load, so the getters below would throw.
		if ( null == _XMLData )
		{
			Debug.LogError( "Resources.Load(XML/MonsterList) XML Load Failed!!" );
			return;
		}
		
        String xmlString     = _XMLData.text;
        XmlSerializer x      = new XmlSerializer(typeof(MonsterListData));
        StringReader r       = new StringReader(xmlString);
        // Malformed XML makes Deserialize throw rather than return null. The reader is used once
        // and not kept.
        _Data                = x.Deserialize(r) as MonsterListData;
    }
        
	/// <summary>
	/// Example: a file with 40 DataSet rows gives 40 here, so valid Idx values for the getters
	/// below run from 0 to 39.
	/// </summary>
	public int GetSize()
	{
		return _Data.Data.Length;
	}
	public MonsterListDataSetEntity[] GetArray()
	{
		return _Data.Data;
	}
	/// <summary>
	/// Each accessor below goes through the Data property and copies the whole row list per call.
	/// When several fields of one row are needed, fetching the entity once with Get avoids the
	/// repeated copies.
	/// </summary>
	public MonsterListDataSetEntity Get( int Idx )
	{
		return _Data.Data[Idx];
	}
	
	public string				GetID( int Idx )
	{
		return _Data.Data[Idx].cID;
	}
	public string				GetNameE( int Idx )
	{
		return _Data.Data[Idx].cNameE;
	}
	public string				GetNameK( int Idx )
	{
		return _Data.Data[Idx].cNameK;
	}
	public string				GetHP( int Idx )
	{
		return _Data.Data[Idx].cHP;
	}
	public string				GetSpeed( int Idx )
	{
		return _Data.Data[Idx].cSpeed;
	}
	public string				GetElecResist( int Idx )
	{
		return _Data.Data[Idx].cElecResist;
	}
	public string				GetFireResist( int Idx )
	{
		return _Data.Data[Idx].cFireResist;
	}
	public string				GetIceResist( int Idx )
	{
		return _Data.Data[Idx].cIceResist;
	}
	public string				GetWindResist( int Idx )
	{
		return _Data.Data[Idx].cWindResist;
	}
	public string				GetMP( int Idx )
	{
		return _Data.Data[Idx].cMP;
	}
	public string				GetExp( int Idx )
	{
		return _Data.Data[Idx].cExp;
	}
	public string				GetSkillGage( int Idx )
	{
		return _Data.Data[Idx].cSkillGage;
	}
	public string				GetAtt( int Idx )
	{
		return _Data.Data[Idx].cAtt;
	}
	/// <summary>
	/// This GetType(int) is an overload of object.GetType(), not a replacement. A call without an
	/// argument still returns the runtime System.Type.
	/// </summary>
	public string				GetType( int Idx )
	{
		return _Data.Data[Idx].cType;
	}
	public string				GetScale( int Idx )
	{
		return _Data.Data[Idx].cScale;
	}
	public string				GetColorR( int Idx )
	{
		return _Data.Data[Idx].cColorR;
	}
	public string				GetColorG( int Idx )
	{
		return _Data.Data[Idx].cColorG;
	}
	public string				GetColorB( int Idx )
	{
		return _Data.Data[Idx].cColorB;
	}
	public string				GetPrefab( int Idx )
	{
		return _Data.Data[Idx].cPrefab;
	}
	public string				GetAttackTargetNode( int Idx )
	{
		return _Data.Data[Idx].cAttackTargetNode;
	}
	public string				GetHpHeightOffset( int Idx )
	{
		return _Data.Data[Idx].cHpHeightOffset;
	}
	public string				GetMoveAni( int Idx )
	{
		return _Data.Data[Idx].cMoveAni;
	}
	public string				GetDeadAni( int Idx )
	{
		return _Data.Data[Idx].cDeadAni;
	}
	public string				GetDeadSound( int Idx )
	{
		return _Data.Data[Idx].cDeadSound;
	}
	public string				GetDamagedSound( int Idx )
	{
		return _Data.Data[Idx].cDamagedSound;
	}
}
