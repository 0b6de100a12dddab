/*
 * Handles the local player's multiplayer extras: a name marker, position reports every 0.1 s
 * together with the distance covered, and a short start window that keeps the player just ahead of
 * the ghost. In test mode it also records positions. SaveBotsData appends these to the bot runs
 * stored in PlayerPrefs and writes them as XML, and LoadBotsXml reads such XML from Resources into
 * the scene's BotsScript. RestartCharacter or TestRestart must run before positions are recorded
 * or saved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class MultiplayerCharacterController : MonoBehaviour {

	private Transform newTransform;
	private float startTime;
	private float lastPositionX;
	private GhostObject ghost;
	private Transform ghostTransform;
	/// <summary>
	/// Found lazily and cached; it stays null until a GhostObject exists.
	/// </summary>
	public Transform GhostTransform{
		get{ 
			if(ghostTransform==null && FindObjectOfType<GhostObject>()){
				ghostTransform = FindObjectOfType<GhostObject>().transform;
			}
			return ghostTransform;
		}
	}

	private GameObject playerSymbol;
	private List<PositionData> positionDataList;
	private float syncTime = 1.5f;

	public Transform Transform {
		get { 
			if (newTransform == null){
				newTransform = this.gameObject.transform;
			}
			return newTransform;
		}
	}

	void Awake () {
		ReorderSprites();
		AddPlayerSymbol();
	}

	private void AddPlayerSymbol(){
		if (!playerSymbol) {
			playerSymbol = Resources.Load<GameObject>("MultiplayerScene/PlayerSymbol");
			playerSymbol = (GameObject)GameObject.Instantiate(playerSymbol);
			playerSymbol.transform.position = this.Transform.position + Vector3.up * 2;
			playerSymbol.transform.parent = this.Transform;
			playerSymbol.GetComponentInChildren<Text>().text = MultiplayerController.Instance.PlayerName;
		}
	}
	
	private void ReorderSprites(){
		SpriteRenderer[] allSprites = Transform.GetComponentsInChildren<SpriteRenderer>();
		
		for (int i=0; i < allSprites.Length;i++){
			// Raises each child sprite by 25 sorting steps, so the player draws over sprites with
			// lower orders.
			allSprites[i].sortingOrder += 25;
		}
	}

	/// <summary>
	/// Waits half of syncTime, then, until syncTime has passed since the start, moves the player to
	/// 0.3 units ahead of the ghost whenever it falls behind. It needs a ghost in the scene.
	/// </summary>
	IEnumerator SyncStart(){
		float startSyncTime = Time.time;
		yield return new WaitForSeconds(syncTime/2f);
		while(Time.time-startSyncTime<syncTime) {
			yield return null;
			if(this.Transform.position.x < GhostTransform.transform.position.x){
				Vector3 pos = this.Transform.position;
				pos.x = GhostTransform.transform.position.x+0.3f;
				this.Transform.position = pos;
			}
		}
		FindObjectOfType<MultiplayerSceneController>().SynchronizationEnd();
	}

	/// <summary>
	/// Sample times are relative to the coroutine's start. After each wait, the x change since the
	/// previous sample is added as distance, so moving back adds a negative amount.
	/// </summary>
	IEnumerator PositionReport (){
		startTime = Time.time;
		lastPositionX = Transform.position.x;
		yield return null;

		while (true){
			MultiplayerController.Instance.SendUnreliableMessage(PositionData.ToBytes(Time.time - this.startTime, this.Transform.position));
			if (DinoRunner.Constants.MULTI_TEST_MODE) {
				positionDataList.Add (new PositionData (Time.time - this.startTime, this.Transform.position));
			}
			yield return new WaitForSeconds(0.1f);
			
			MultiplayerController.Instance.PlayerData.AddDistance(this.Transform.position.x-lastPositionX);
			lastPositionX = this.Transform.position.x;
		}
	}

	public void RestartCharacter(){
		// Stopping first keeps restarts from stacking several reporters.
		StopAllCoroutines ();
		if (DinoRunner.Constants.MULTI_TEST_MODE) {
			positionDataList = new List<PositionData>();
		}
		StartCoroutine(PositionReport());
		StartCoroutine(SyncStart());
	}

	public void TestRestart(){
		StopAllCoroutines ();
		positionDataList = new List<PositionData>();
		StartCoroutine(TestPositionCoroutine());
		StartCoroutine(SyncStart());
	}

	/// <summary>
	/// Positive when the player is ahead; 0 if either transform is missing.
	/// </summary>
	public float DistanceFromGhost{ 
		get {
			if (Transform && GhostTransform) {
				return Transform.position.x - GhostTransform.position.x;
			}else{
				return 0;
			}
		} 
	}

	IEnumerator TestPositionCoroutine (){
		startTime = Time.time;
		ghost = FindObjectOfType<GhostObject>();
		yield return null;
		while (true){
			positionDataList.Add (new PositionData (Time.time - this.startTime, this.Transform.position));
			// Samples are spaced randomly between 0.1 and 0.2 s, and nothing is sent in this mode.
			yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
		}
	}

	public void SaveBotsData(int level){
		GhostRunData ghostRunData = new GhostRunData();
		// The int overload excludes the upper bound, so the rank ranges from 970 to 1199.
		ghostRunData.rivalRank = Random.Range (970,1200);
		ghostRunData.patternIndex = level;
		ghostRunData.positions = positionDataList.ToArray();
		// Appends to the run list saved under BotsData, or starts a new list if none is saved.
		BotsData botsData =  SerializationExtensions.LoadFromPlayerPrefs <BotsData>(key: "BotsData");
		if (botsData == null) {
			botsData = new BotsData();
		}
		botsData.Add(ghostRunData);
		botsData.SaveToPlayerPrefs (key: "BotsData");
		CreateXML (botsData);
	}

	public static BotsData LoadBotsXml () {
		TextAsset botsXml = (TextAsset) Resources.Load("XmlData/botsData", typeof(TextAsset));
		BotsData botsData = SerializationExtensions.XmlDeserializeFromString <BotsData> (botsXml.ToString ());
		print(botsData.ghostRunDataArray.Length);
		FindObjectOfType<BotsScript>().botsData = botsData;
		return botsData;
	}

	private void CreateXML (BotsData botsData){
		
		StreamWriter writer;
		FileInfo t;
		if (Application.isEditor) {
			t = new FileInfo(Application.dataPath + "/"+"botsData" + ".xml");	
		} else {
			t = new FileInfo(Application.persistentDataPath + "/"+"botsData" + ".xml");
		}
		
		// Any existing file is deleted before writing, so the XML holds only the latest full list.
		if(!t.Exists)
		{
			writer = t.CreateText ();
		}
		else
		{
			t.Delete();
			writer = t.CreateText();
		}
		writer.Write(SerializationExtensions.XmlSerializeToString<BotsData>(botsData));
		writer.Close();
		Debug.Log("File written.");
	}
}
