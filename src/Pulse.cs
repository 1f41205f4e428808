using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A named wave read from XML, holding the Spawn entries that make it up.
/// </summary>
public class Pulse {

    [XmlAttribute]
    public string pulseName = "Empty";

    [XmlArray]
    public List<Spawn> spawnList;

    public int GetAmountOfSpawns()
    {
        return spawnList.Count;
    }

}
