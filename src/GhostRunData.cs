using System;

using System.Xml.Serialization;
using System.Security.Cryptography;


//Have to declare this class Serializable
[System.Serializable]
public class GhostRunData {
	public PositionData[] positions;
	public int patternIndex;
	/// <summary>
	/// Bot rating used when the stored data gives none.
	/// </summary>
	public int rivalRank = 1000;
}
