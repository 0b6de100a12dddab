using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;

/// <summary>
/// Lazily created singleton that wraps Play Games sign-in, real-time rooms, the leaderboard and
/// achievements, and forwards room callbacks as events.
/// </summary>
public class MultiplayerController 
    : RealTimeMultiplayerListener
{
    /// <summary>
    /// Singleton instance.
    /// </summary>
    static MultiplayerController _instance = null;
    /// <summary>
    /// Player data.
    /// </summary>
    private MultiplayerPlayerData mutliplayerPlayerData;
    /// <summary>
    /// Bool representing if player data has been synchronized with server data. This is initial synchronization that is only done once
    /// at player initialization.
    /// </summary>
    private bool playerDataSynchronized = false;

    #region Events

    /// <summary>
    /// Called when data has been received from multiplayer room.
    /// </summary>
    /// <param name="recivedData">Recived data.</param>
    /// <param name="isReliable">Information if data has been recived as reliable message.</param>
    public delegate void DataReceived(byte[] recivedData, bool isReliable);
    public event DataReceived OnDataReceivedEvent;

    /// <summary>
    /// Called when multiplayer room has been connected.
    /// </summary>
    /// <param name="succes">Information if room has been succesfully connected</param>
    public delegate void RoomConnected(bool succes);
    public event RoomConnected OnRoomConnectedEvent;

    /// <summary>
    /// Called when local player has been authenticated.
    /// </summary>
    /// <param name="succes">Authentication result.</param>
    public delegate void AuthenticatePlayer(bool succes);
    public event AuthenticatePlayer OnAuthenticatePlayerEvent;

    /// <summary>
    /// Called when room setup progress vaules change.
    /// </summary>
    /// <param name="percent">Setup progress 0 - 100%</param>
    public delegate void RoomSetupProgress(float percent);
    public event RoomSetupProgress OnRoomSetupProgressEvent;

    /// <summary>
    /// Called when local player has left a match.
    /// </summary>
    public delegate void LeftRoom();
    public event LeftRoom OnLeftRoomEvent;

    /// <summary>
    /// Called when rival player has left the match.
    /// </summary>
    public delegate void RivalLeftRoom();
    public event RivalLeftRoom OnRivalLeftRoomEvent;

    #endregion 

    /// <summary>
    /// Gets the player data.
    /// </summary>
    /// <value>The player data.</value>
    public MultiplayerPlayerData PlayerData
    {
        get
        {
            if(this.mutliplayerPlayerData == null)
            {
                LoadMultiplayerData();
            }

            return this.mutliplayerPlayerData;
        }
    }

    /// <summary>
    /// Private constructor for singleton pattern. Inicializes application to connect to GooglePlayGames when started.
    /// </summary>
    private MultiplayerController()
    {
        // The platform is activated before any other call into PlayGamesPlatform.Instance is made.
        PlayGamesPlatform.DebugLogEnabled = DinoRunner.Constants.MULTI_TEST_MODE;
        PlayGamesPlatform.Activate();

        this.LoadMultiplayerData();
	}
 
    /// <summary>
    /// Loads saved multiplayer data or creates default data when none is saved.
    /// </summary>
    private void LoadMultiplayerData()
    {
        this.mutliplayerPlayerData = SerializationExtensions.LoadFromPlayerPrefs<MultiplayerPlayerData>("MutliplayerPlayerData");
			
        if(this.mutliplayerPlayerData == null)
        {
            this.mutliplayerPlayerData = new MultiplayerPlayerData();
            this.mutliplayerPlayerData.SetDefaultValues();
            this.SaveMultiplayerData();
        }
    }

    /// <summary>
    /// Saves all multiplayer related data.
    /// </summary>
    public void SaveMultiplayerData()
    {
        this.mutliplayerPlayerData.Save();
    }

    /// <summary>
    /// Gets singleton MultiplayerController instance.
    /// </summary>
    public static MultiplayerController Instance
    {
        get
        {
            if(MultiplayerController._instance == null)
            {
                MultiplayerController._instance = new MultiplayerController();
            }

            return MultiplayerController._instance;
        }
    }

    /// <summary>
    /// Method Increments MultiplayerAchievement
    /// </summary>
    /// <param name="multiplayerAchievement">Multiplayer achievement to send </param>
    public void IncrementAchievement(MultiplayerAchievement multiplayerAchievement)
    {
        // Sends all pending steps at once; the local counts change only when the callback reports
        // success, so on failure the steps remain pending and are retried on the next call.
        PlayGamesPlatform.Instance.IncrementAchievement(multiplayerAchievement.id, multiplayerAchievement.notReportedSteps, (bool success) =>
         {
             if(success)
             {
                 this.mutliplayerPlayerData.ReportAchievementSuccess(multiplayerAchievement);
             }
         });
    }

    /// <summary>
    /// Method authenticates local player.
    /// </summary>
    public void AuthenticateLocalPlayer()
    {
        if(!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
            {
                // The player id sync below runs only after a successful sign-in while something is
                // subscribed to this event.
                if(this.OnAuthenticatePlayerEvent != null)
                {
                    this.OnAuthenticatePlayerEvent(success);
                    if (!success) return;
                    // When a different account signs in, the stored id is replaced and a fresh
                    // initial sync is forced.
                    if (this.mutliplayerPlayerData.Id != PlayGamesPlatform.Instance.localUser.id)
                    {
                        this.mutliplayerPlayerData.SetID(PlayGamesPlatform.Instance.localUser.id);
                        playerDataSynchronized = false;
                        this.SaveMultiplayerData();
                    }
                    if(!playerDataSynchronized)
                    {
                        //its initial authentication sync - do once only
                        playerDataSynchronized = true;
                        LoadScoreFromLeaderboard();
                        this.mutliplayerPlayerData.InitialCheckAchievements();
                        // Saving goes through PlayerPrefs, so it is queued onto the game thread.
                        PlayGamesHelperObject.RunOnGameThread(() =>
                            {
                                this.SaveMultiplayerData();
                            });
                    }
                }
            });
        }
        else
        {
            if(this.OnAuthenticatePlayerEvent != null)
            {
                this.OnAuthenticatePlayerEvent(true);
            }
        }
    }

    /// <summary>
    /// Private method for synchronizing players score with google play leaderboard.
    /// </summary>
    void LoadScoreFromLeaderboard()
    {
        ILeaderboard lb = PlayGamesPlatform.Instance.CreateLeaderboard();
        lb.id = "YOUR_LEADERBOARD_ID";
        lb.timeScope = TimeScope.AllTime;
        // Raises the local best ranking when the server score is higher. When the server score is
        // lower, the best ranking is reported.
        lb.LoadScores(ok =>
        {
            if(ok)
            {
                if(lb.localUserScore != null)
                {
                    int serverScore = (int)lb.localUserScore.value;
                    if(serverScore > this.mutliplayerPlayerData.BestRanking)
                    {
                        this.mutliplayerPlayerData.UpdateBestRating(serverScore);
                    }
                    else if(serverScore < this.mutliplayerPlayerData.BestRanking)
                    {
                        PlayGamesPlatform.Instance.ReportScore(this.mutliplayerPlayerData.BestRanking, "YOUR_LEADERBOARD_ID", null);
                    }
                }
            }
            else
            {
                Debug.Log("Error retrieving leaderboard");
            }
        });
    }

    /// <summary>
    /// Method cancels local player session.
    /// </summary>
    public void CancelMatch()
    {
        if(PlayGamesPlatform.Instance.RealTime != null)
        {
            PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        }
    }
    
    /// <summary>
    /// Method signs out local player.
    /// </summary>
    public void LogOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    /// <summary>
    /// Gets a value indicating whether local player is authenticated.
    /// </summary>
    public bool IsAuthenticated
    {
        get
        {
            return PlayGamesPlatform.Instance.IsAuthenticated();
        }
    }

    /// <summary>
    /// Gets PlayerName.
    /// </summary>
    public string PlayerName
    {
        get
        {
            string name = PlayGamesPlatform.Instance.GetUserDisplayName();
            // Null or empty display names fall back to "UnknownName".
            return name != null && name != string.Empty ? name : "UnknownName";
        }
    }

    /// <summary>
    /// Gets RivalName.
    /// </summary>
    public string RivalName
    {
        get
        {
            // Outside a room there is no self id, so the fallback name is used.
            if (GetMyParticipantId() != null)
            {
                foreach (Participant p in GetAllPlayers())
                {
                    if (p.ParticipantId != GetMyParticipantId())
                    {
                        if (p.Player != null)
                            return p.Player.userName;
                        else
                            return p.DisplayName;
                    }
                }
            }
            return "Rival";
        }
    }

	/// <summary>
	/// Gets a value indicating whether this instance is in room.
	/// </summary>
	/// <value><c>true</c> if this instance is in room; otherwise, <c>false</c>.</value>
	public bool IsRoomConnected
	{
		// Throws if the RealTime client is null; CancelMatch checks for that case, but this
		// property does not.
		get
		{
			return PlayGamesPlatform.Instance.RealTime.IsRoomConnected();
		}
	}

    /// <summary>
    /// Method displays achievements UI
    /// </summary>
    public void ShowAchievements()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    /// <summary>
    /// Method displayes Leaderboard UI
    /// </summary>
    public void ShowLeaderboard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }

    /// <summary>
    /// Start quick match between one random player
    /// </summary>
    public void StartQuickMatch()
    {
        // Quick match with exactly one opponent and variant 0.
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 1,
            0, this);
    }

    #region RealTimeMultiplayerListener methods
    public void OnRoomSetupProgress(float percent)
    {
        if (this.OnRoomSetupProgressEvent != null)
        {
            this.OnRoomSetupProgressEvent(percent);
        }
    }

    public void OnRoomConnected(bool success)
    {
        if (this.OnRoomConnectedEvent != null)
        {
            this.OnRoomConnectedEvent(success);
        }
    }

	public void OnLeftRoom()
	{
        if (this.OnLeftRoomEvent != null)
        {
            this.OnLeftRoomEvent();
        }
	}

    public void OnParticipantLeft(Participant participant)
    {
        // Leave notices are ignored while the local participant id is unknown.
        if(GetMyParticipantId() != null &&  participant.ParticipantId != GetMyParticipantId() && this.OnRivalLeftRoomEvent != null)
            this.OnRivalLeftRoomEvent();
    }

    public void OnPeersConnected(string[] participantIds)
    {
    }

    public void OnPeersDisconnected(string[] participantIds)
    {
        foreach (string p in participantIds)
        {
            // A disconnect of another id means the rival left. Any other id, including when the
            // self id is unknown, is treated as the local player leaving.
            if(GetMyParticipantId() != null && p != GetMyParticipantId())
            {
                if(this.OnRivalLeftRoomEvent != null)
                    this.OnRivalLeftRoomEvent();
            }
            else
            {
                if(this.OnLeftRoomEvent != null)            
                    this.OnLeftRoomEvent();
            }
        }
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        if (this.OnDataReceivedEvent != null)
        {
            this.OnDataReceivedEvent(data, isReliable);
        }
    }
    #endregion

    /// <summary>
    /// Method returns local player.
    /// </summary>
    /// <returns>Participand id.</returns>
    public string GetMyParticipantId()
    {
        // Any failure, for example having no room, is turned into null.
        try
        {
            return PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Method returns connected participants
    /// </summary>
    /// <returns>Participants List</returns>
    public List<Participant> GetAllPlayers()
    {
        return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
    }

    /// <summary>
    /// Method determenes if local player is server.
    /// </summary>
    /// <returns></returns>
    public bool IsServer()
    {
        List<Participant> participants = GetAllPlayers();

        //we calculate is server by retriving his participant ID and compare it with order in participants list.
        if (participants != null && participants.Count == 2 && participants[0].ParticipantId == GetMyParticipantId())
            return true;

        return false;
    }

    /// <summary>
    /// Method sends reliable message to opponents.
    /// </summary>
    /// <param name="message">Message to send</param>
    public void SendReliableMessage(byte[] message)
    {
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, message);
    }

    /// <summary>
    /// Method sends unreliable message to opponents.
    /// </summary>
    /// <param name="message">Message to send</param>
    public void SendUnreliableMessage(byte[] message)
    {
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, message);
    }

    /// <summary>
    /// Updates the m player data after match has ended.
    /// </summary>
    /// <param name="win">If set to <c>true</c> win.</param>
    /// <param name="rivalRanking">Rival ranking.</param>
    public void UpdatePlayerDataAfterMatch(bool win, int rivalRanking)
    {
        this.mutliplayerPlayerData.ApplyMatchResults(win, rivalRanking);

        //report new ranking only on win
        if (win)
        {
            PlayGamesPlatform.Instance.ReportScore(this.mutliplayerPlayerData.Ranking, "YOUR_LEADERBOARD_ID", null);
        }
    }
}
