/*
 * Root of the XML level data: a named list of pulses that can be looked up by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class PulseCollection {

    [XmlAttribute]
    public string name;

    [XmlArray]
    public List<Pulse> waveList;

    public Pulse GetPulse(string waveName)
    {
        // If no pulse matches, this fresh Pulse is returned, with its default name "Empty" and no
        // spawn list. If several pulses match, the last one wins.
        Pulse tempPulse = new Pulse();

        foreach (Pulse wave in waveList)
        {
            if (wave.pulseName == waveName)
                tempPulse = wave;
        }

        if (tempPulse.pulseName == "Empty")
            Debug.Log("The Wave loaded is Empty");

        return tempPulse;
    }

    public int GetPulseSize(string pulseName)
    {
        return waveList.Count;
    }

    public string[] GetWaveNames()
    {
        int i = 0;
        string[] names = new string[waveList.Count];

        foreach (Pulse wave in waveList)
        {
            names[i] = wave.pulseName;
            i++;
        }

        return names;
    }
}
