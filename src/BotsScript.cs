/*
 * Scene component holding the loaded bot run collection, which LoadBotsXml assigns.
 */
using UnityEngine;
using System.Xml.Serialization;

public class BotsScript : MonoBehaviour {

	public BotsData botsData;
}
