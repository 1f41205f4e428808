/*
 * One spawn entry of a wave: the prefab name, position and the delay in seconds before it appears,
 * each stored as an XML attribute.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Spawn {

    [XmlAttribute]
    public string enemyName;

    [XmlAttribute]
    public float x;

    [XmlAttribute]
    public float y;

    [XmlAttribute]
    public float counter;

    /// <summary>
    /// XmlSerializer needs this parameterless constructor.
    /// </summary>
    public Spawn()
    {
       
    }

    public Spawn(string enemyName, float x, float y, float counter)
    {
        this.enemyName = enemyName;
        this.x = x;
        this.y = y;
        this.counter = counter;
    }
    
}
