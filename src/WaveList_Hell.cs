/*
 * Loads the Hell wave table from an XML text asset and answers per-row queries. Load deserializes
 * the asset text into a WaveList_HellData. Every getter then indexes its Data array and returns
 * one attribute of that row as raw, unparsed text.
 */
using System.IO;
using System.Xml.Serialization;

using UnityEngine;

public class WaveList_Hell
{
    /// <summary>
    /// When this is set before Load, that asset is used and Resources.Load is skipped.
    /// </summary>
    public TextAsset _XMLData;

    public WaveList_HellData _Data;

    public void Load()
    {
        if(null == _XMLData)	_XMLData = Resources.Load("XML/WaveList_Hell") as TextAsset;

        // If no asset is found, the error is logged and _Data keeps its previous value, which is
        // null on a first call.
        if(null == _XMLData)
        {
            Debug.LogError("Resources.Load(XML/WaveList_Hell) XML Load Failed!!");
            return;
        }

        string _text = _XMLData.text;

        XmlSerializer _serializer = new XmlSerializer(typeof(WaveList_HellData));
		StringReader _stringReader = new StringReader(_text);  
		// Malformed XML, or a root element other than Data, makes Deserialize throw
		// InvalidOperationException.
		_Data = _serializer.Deserialize(_stringReader) as WaveList_HellData;
	}

    /// <summary>
    /// Every accessor needs a successful Load first; while _Data is null they throw
    /// NullReferenceException.
    /// </summary>
    public int GetSize()
    {
        return _Data.Data.Length;
    }

    /// <summary>
    /// Data builds a fresh array on each read, so replacing elements of the result leaves the table
    /// unchanged, though the row objects themselves are shared.
    /// </summary>
    public WaveList_HellDataSetEntity[] GetArray()
    {
        return _Data.Data;
    }

    /// <summary>
    /// Idx runs from 0 to GetSize() - 1, and anything else throws IndexOutOfRangeException; each
    /// call copies the whole row list before indexing.
    /// </summary>
    public WaveList_HellDataSetEntity Get( int Idx )
    {
        return _Data.Data[Idx];
    }

    public string GetEpisode( int Idx )
    {
        return _Data.Data[Idx].cEpisode;
    }

    public string GetStage( int Idx )
    {
        return _Data.Data[Idx].cStage;
    }

    public string GetWave( int Idx )
    {
        return _Data.Data[Idx].cWave;
    }

    public string GetHPFactor( int Idx )
    {
        return _Data.Data[Idx].cHPFactor;
    }

    public string GetSpeedFactor( int Idx )
    {
        return _Data.Data[Idx].cSpeedFactor;
    }

    public string GetMPFactor( int Idx )
    {
        return _Data.Data[Idx].cMPFactor;
    }

    public string GetElecResistFactor( int Idx )
    {
        return _Data.Data[Idx].cElecResistFactor;
    }

    public string GetIceResistFactor( int Idx )
    {
        return _Data.Data[Idx].cIceResistFactor;
    }

    public string GetFireResistFactor( int Idx )
    {
        return _Data.Data[Idx].cFireResistFactor;
    }

    public string GetWindResistFactor( int Idx )
    {
        return _Data.Data[Idx].cWindResistFactor;
    }

    public string GetExpFactor( int Idx )
    {
        return _Data.Data[Idx].cExpFactor;
    }

    public string GetSkillGageFactor( int Idx )
    {
        return _Data.Data[Idx].cSkillGageFactor;
    }

    public string GetMob1( int Idx )
    {
        return _Data.Data[Idx].cMob1;
    }

    public string GetCount1( int Idx )
    {
        return _Data.Data[Idx].cCount1;
    }

    public string GetInterval1( int Idx )
    {
        return _Data.Data[Idx].cInterval1;
    }

    public string GetMob2( int Idx )
    {
        return _Data.Data[Idx].cMob2;
    }

    public string GetCount2( int Idx )
    {
        return _Data.Data[Idx].cCount2;
    }

    public string GetInterval2( int Idx )
    {
        return _Data.Data[Idx].cInterval2;
    }

    public string GetMob3( int Idx )
    {
        return _Data.Data[Idx].cMob3;
    }

    public string GetCount3( int Idx )
    {
        return _Data.Data[Idx].cCount3;
    }

    public string GetInterval3( int Idx )
    {
        return _Data.Data[Idx].cInterval3;
    }
}
