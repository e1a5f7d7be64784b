/*
 * Loads the wave table from the XML/WaveList text asset, unless an asset is already assigned, and
 * deserializes it into WaveListData. The accessors then index its rows directly, so they need a
 * successful Load first; otherwise _Data is null.
 */
using System.IO;
using System.Xml.Serialization;

using UnityEngine;

public class WaveList
{
    public TextAsset _XMLData;

    public WaveListData _Data;

    public void Load()
    {
        // An asset that is already assigned is kept; Resources is read only when the field is
        // null.
        if(null == _XMLData)	_XMLData = Resources.Load("XML/WaveList") as TextAsset;

        if(null == _XMLData)
        {
            Debug.LogError("Resources.Load(XML/WaveList) XML Load Failed!!");
            return;
        }

        string _text = _XMLData.text;

        XmlSerializer _serializer = new XmlSerializer(typeof(WaveListData));
		StringReader _stringReader = new StringReader(_text);  
		_Data = _serializer.Deserialize(_stringReader) as WaveListData;
	}

    public int GetSize()
    {
        // Each read of Data copies the row list into a new array, so a loop should fetch the array
        // once.
        return _Data.Data.Length;
    }

    public WaveListDataSetEntity Get( int Idx )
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
}
