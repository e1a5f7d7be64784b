/*
 * Declares eLanguage with two members, English (0) and Korea (1).
 */
using System.Xml.Serialization;
using UnityEngine;


public enum eLanguage
{
    English,
    Korea,
}
