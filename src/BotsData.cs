/*
 * Stores recorded ghost runs in a public array that serializers persist, and Add appends one run.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;
using System.Security.Cryptography;

//Have to declare this class Serializable
[System.Serializable]
public class BotsData {
	public GhostRunData[] ghostRunDataArray;
	private List<GhostRunData> ghostRunDataList = new List<GhostRunData>();

	public void Add( GhostRunData ghostBotsData) {
		// Rebuilds the list from the array, because after loading only the array holds the runs.
		if (ghostRunDataArray != null) {
			ghostRunDataList = new List<GhostRunData> (ghostRunDataArray);
		}
		ghostRunDataList.Add (ghostBotsData);

		ghostRunDataArray = ghostRunDataList.ToArray ();
	}
}
