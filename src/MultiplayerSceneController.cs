using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the multiplayer race: asks for a quick match, races the rival's ghost, or a recorded bot run
/// when no rival connects, and shows the result in the end popup.
/// </summary>
public class MultiplayerSceneController : GUIController
{
	/// <summary>
	/// Seconds to wait for a rival before a bot takes its place.
	/// </summary>
	public float rivalWaitTime = 10f;

	/// <summary>
	/// The rival's 12-byte positions and its 1-byte end message, for the ghost.
	/// </summary>
	public event Action<byte[]> OnReceivedPositionData;

	GhostObject ghost;
	MultiplayerCharacterController character;
	Platformer2DUserControl userControl;
	MultiplayerEndPopUp endPopUp;
	UIScript uiScript;
	SpawnerManager spawnerManager;

	bool raceStarted;
	bool raceEnded;
	bool liveRival;
	int rivalRank = 1000;
	int rivalBestRank = 1000;

	void Awake()
	{
		if (!GameManagerScript.Instance)
		{
			Instantiate(GameManagerPrefab);
		}
		Instance = this;
	}

	void Start()
	{
		ghost = FindObjectOfType<GhostObject>();
		character = FindObjectOfType<MultiplayerCharacterController>();
		userControl = character.GetComponent<Platformer2DUserControl>();
		spawnerManager = FindObjectOfType<SpawnerManager>();
		uiScript = GetComponentInChildren<UIScript>();
		endPopUp = GetComponentInChildren<MultiplayerEndPopUp>();
		endPopUp.Hide();
		// The level and the hero wait for the race.
		spawnerManager.gameObject.SetActive(false);
		character.gameObject.SetActive(false);

		// No network, no match: a bot stands in only for a rival who does not come.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			raceEnded = true;
			endPopUp.ShowConnectionError();
			return;
		}

		ghost.InitMatch(this);
		spawnerManager.OnMultiplayerPatternSpawn += uiScript.UpdateMultiplayerBar;
		MultiplayerController.Instance.OnRoomConnectedEvent += RoomConnected;
		MultiplayerController.Instance.OnDataReceivedEvent += DataReceived;
		MultiplayerController.Instance.OnLeftRoomEvent += LeftRoom;
		MultiplayerController.Instance.OnRivalLeftRoomEvent += RivalLeft;
		MultiplayerController.Instance.StartQuickMatch();
		StartCoroutine(WaitForRival());
	}

	/// <summary>
	/// The controller of the games service outlives the scene: its events are released and the room
	/// is left.
	/// </summary>
	void OnDestroy()
	{
		MultiplayerController.Instance.OnRoomConnectedEvent -= RoomConnected;
		MultiplayerController.Instance.OnDataReceivedEvent -= DataReceived;
		MultiplayerController.Instance.OnLeftRoomEvent -= LeftRoom;
		MultiplayerController.Instance.OnRivalLeftRoomEvent -= RivalLeft;
		if (liveRival)
		{
			MultiplayerController.Instance.CancelMatch();
		}
	}

	IEnumerator WaitForRival()
	{
		yield return new WaitForSeconds(rivalWaitTime);
		if (!raceStarted)
		{
			MultiplayerController.Instance.CancelMatch();
			StartBotRace();
		}
	}

	void RoomConnected(bool success)
	{
		if (raceStarted)
		{
			return;
		}
		if (success)
		{
			liveRival = true;
			// The rival learns our rankings from the one 8-byte message.
			SendRankings();
			StartRace(MultiplayerController.Instance.RivalName);
		}
		else
		{
			StartBotRace();
		}
	}

	void SendRankings()
	{
		byte[] message = new byte[8];
		BitConverter.GetBytes(MultiplayerController.Instance.PlayerData.Ranking).CopyTo(message, 0);
		BitConverter.GetBytes(MultiplayerController.Instance.PlayerData.BestRanking).CopyTo(message, 4);
		MultiplayerController.Instance.SendReliableMessage(message);
	}

	void DataReceived(byte[] data, bool isReliable)
	{
		if (data.Length == 8)
		{
			rivalRank = BitConverter.ToInt32(data, 0);
			rivalBestRank = BitConverter.ToInt32(data, 4);
		}
		else if (OnReceivedPositionData != null)
		{
			OnReceivedPositionData(data);
		}
	}

	/// <summary>
	/// A recorded run from XmlData/botsData, under a made-up name and the run's ranking.
	/// </summary>
	void StartBotRace()
	{
		BotsData botsData = MultiplayerCharacterController.LoadBotsXml();
		GhostRunData runData = botsData.ghostRunDataArray[UnityEngine.Random.Range(0, botsData.ghostRunDataArray.Length)];
		rivalRank = rivalBestRank = runData.rivalRank;
		ghost.setGhostData(runData);
		StartRace(new NameGenerator().GetRandomName());
	}

	/// <summary>
	/// The hero runs without the player until the start is synchronised with the ghost.
	/// </summary>
	void StartRace(string rivalName)
	{
		raceStarted = true;
		GameManagerScript.Instance.heroGameState.ResetLevel();
		character.gameObject.SetActive(true);
		ghost.Restart();
		ghost.ShowRivalName(rivalName);
		spawnerManager.ResetLevel();
		userControl.TurnOff();
		character.RestartCharacter();
	}

	public void SynchronizationEnd()
	{
		userControl.TurnOn();
		uiScript.RestartUIMultiplayer();
	}

	/// <summary>
	/// The ghost reached the finish line at x: the rival is first unless the hero is past x already.
	/// </summary>
	public void GhostFinish(float x)
	{
		ghost.StopMoving();
		EndMultiplayer(character.Transform.position.x < x);
	}

	/// <summary>
	/// The rival sent its end message after finishing; the race is over for both.
	/// </summary>
	public void EndMessageReceived()
	{
		liveRival = false;
		MultiplayerController.Instance.CancelMatch();
	}

	/// <summary>
	/// The ghost has been silent for 5 s: a room still connected means the rival is gone, otherwise
	/// the player lost the connection.
	/// </summary>
	public void CheckConnectionTimeout()
	{
		if (liveRival)
		{
			if (MultiplayerController.Instance.IsRoomConnected)
			{
				EndRace(true, MultiplayerEndPopUp.EndConditions.RivalLeft);
			}
			else
			{
				EndRace(false, MultiplayerEndPopUp.EndConditions.PlayerDisconnected);
			}
		}
	}

	/// <summary>
	/// Someone crossed the finish line: the hero (false) or the rival (true). The first call decides.
	/// </summary>
	public void EndMultiplayer(bool rivalFirst)
	{
		if (liveRival && !rivalFirst && !raceEnded)
		{
			MultiplayerController.Instance.SendReliableMessage(new byte[1]);
		}
		EndRace(!rivalFirst, MultiplayerEndPopUp.EndConditions.Normal);
	}

	void RivalLeft()
	{
		if (liveRival)
		{
			EndRace(true, MultiplayerEndPopUp.EndConditions.RivalLeft);
		}
	}

	void LeftRoom()
	{
		if (liveRival)
		{
			EndRace(false, MultiplayerEndPopUp.EndConditions.PlayerDisconnected);
		}
	}

	void EndRace(bool win, MultiplayerEndPopUp.EndConditions endCondition)
	{
		if (raceEnded)
		{
			return;
		}
		raceEnded = true;
		endPopUp.CalculateAndShowScores(win, rivalRank, rivalBestRank, endCondition);
	}

	public override void ButtonClick(string name)
	{
		switch (name)
		{
			case "MenuLevels":
				FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
				break;
			case "RepeatLevel":
				FindObjectOfType<ScreenFaderController>().goToNextScene("MultiplayerScene");
				break;
		}
	}
}
