/*
 * End-of-match popup. Awake caches its texts and panels by child path, and CalculateAndShowScores
 * fills in the title and both sides' rank changes. Button names switch between the rank-info
 * buttons, an info dialog and the navigation buttons. ShowConnectionError shows other content
 * instead, and both it and CalculateAndShowScores save the game after showing.
 */
using UnityEngine;

public class MultiplayerEndPopUp : MonoBehaviour, UIClickReceiver {

	private TypogenicText title;
	private TypogenicText playerInfoScore;
	private TypogenicText playerInfoBestRanking;
	private TypogenicText playerInfoCurrentRanking;
	private TypogenicText rivalInfoScore;
	private TypogenicText rivalInfoBestRanking;
	private TypogenicText rivalInfoCurrentRanking;
	private GameObject playerGlow;
	private GameObject rivalGlow;
	private GameObject rankInfoButtons;
	private GameObject navigationButtons;
	private GameObject scoreInfo;
	private GameObject infoPanel;

	public void Awake(){
		title = transform.Find("Texts/TitleText").GetComponent<TypogenicText>();
		scoreInfo = transform.Find("Texts/ScoreInfo").gameObject;
		playerInfoScore = transform.Find("Texts/ScoreInfo/PlayerInfoScore").GetComponent<TypogenicText>();
		playerGlow = playerInfoScore.transform.Find("Glow").gameObject;
		playerInfoBestRanking = transform.Find("Texts/ScoreInfo/PlayerInfoBestRanking").GetComponent<TypogenicText>();
		playerInfoCurrentRanking = transform.Find("Texts/ScoreInfo/PlayerInfoCurrentRanking").GetComponent<TypogenicText>();
		rivalInfoScore = transform.Find("Texts/ScoreInfo/RivalInfoScore").GetComponent<TypogenicText>();
		rivalGlow = rivalInfoScore.transform.Find("Glow").gameObject;
		rivalInfoBestRanking = transform.Find("Texts/ScoreInfo/RivalInfoBestRanking").GetComponent<TypogenicText>();
		rivalInfoCurrentRanking = transform.Find("Texts/ScoreInfo/RivalInfoCurrentRanking").GetComponent<TypogenicText>();
		rankInfoButtons = transform.Find("RankInfoButtons").gameObject;
		navigationButtons = transform.Find("NavigationButtons").gameObject;
		infoPanel = transform.Find ("InfoDialog").gameObject;

	}

	/// <summary>
	/// The name comes from the clicked UI element; unknown names do nothing, and MoreInfo opens an
	/// external page in the browser.
	/// </summary>
	public void OnButtonClickEvent (string name){
		switch (name){
		case "Ok":
			OkClickEvent();
			break;
		case "RankingInfo":
			RankingInfoClickEvent();
			break;
		case "OkInfo":
			OkInfoClickEvent();
			break;
		case "Leaderboards":
			LeaderboardClickEvent();
			break;
		case "MoreInfo":
			Application.OpenURL("https://en.wikipedia.org/wiki/Elo_rating_system");
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Showing the dialog hides both button groups; OkInfo brings back only the rank-info buttons,
	/// and Ok swaps those for the navigation buttons.
	/// </summary>
	private void RankingInfoClickEvent(){
		infoPanel.SetActive (true);
		navigationButtons.SetActive (false);
		rankInfoButtons.SetActive (false);
	}

	private void OkInfoClickEvent(){
		infoPanel.SetActive (false);
		navigationButtons.SetActive (false);
		rankInfoButtons.SetActive (true);
	}

	private void LeaderboardClickEvent(){
		MultiplayerController.Instance.ShowLeaderboard ();
	}

	private void OkClickEvent(){
		navigationButtons.SetActive (true);
		rankInfoButtons.SetActive (false);
	}

	public void CalculateAndShowScores (bool win, int rivalRank, int rivalBestRank, EndConditions endCondition = EndConditions.Normal) {
		// Read before UpdatePlayerDataAfterMatch, so every change below is computed from pre-match
		// rankings.
		int currentRank = MultiplayerController.Instance.PlayerData.Ranking;
		this.gameObject.SetActive(true);
		scoreInfo.SetActive (true);
		navigationButtons.SetActive (false);
		rankInfoButtons.SetActive (true);
		// Each end condition gets a title size that fits its text; any other value leaves the
		// title unchanged.
		switch(endCondition){
		case EndConditions.Normal:
			title.Size = 11;
			title.Text = win? "You win":"You lose";
			break;
		case EndConditions.RivalLeft:
			title.Size = 8;
			title.Text = "Rival Left!!! You win";
			break;
		case EndConditions.PlayerDisconnected:
			title.Size = 6.5f;
			title.Text = "You lose\nyou have been disconected";
			break;
		default:
			break;
		}

		int newRank;
		if (win) {
			playerGlow.SetActive (true);
			rivalGlow.SetActive (false);
			// The shown change is the absolute difference, with its sign set by the outcome; 1000
			// rising to 1016 reads +16.
			newRank = MultiplayerPlayerData.CalculateResults(true, currentRank, rivalRank);
			playerInfoScore.Text =  "Player score +"+ Mathf.Abs(currentRank-newRank);
			playerInfoCurrentRanking.Text = "Current Ranking "+ newRank;
			// Updates the stored player data; the best ranking is read only afterwards, so it
			// includes this match.
			MultiplayerController.Instance.UpdatePlayerDataAfterMatch(win, rivalRank);
			playerInfoBestRanking.Text = "Best Ranking "+MultiplayerController.Instance.PlayerData.BestRanking;
			// The rival's result uses the opposite outcome against the player's pre-match rank;
			// since the rival lost, its best ranking is shown unchanged.
			newRank = MultiplayerPlayerData.CalculateResults(false, rivalRank, currentRank);
			rivalInfoScore.Text =  "Rival score -"+Mathf.Abs(rivalRank-newRank);
			rivalInfoCurrentRanking.Text = "Current Ranking "+newRank;
			rivalInfoBestRanking.Text = "Best Ranking "+rivalBestRank;
		} else {
			playerGlow.SetActive (false);
			rivalGlow.SetActive (true);
			newRank = MultiplayerPlayerData.CalculateResults(false, currentRank, rivalRank);
			playerInfoScore.Text = "Player score -"+Mathf.Abs(currentRank-newRank);
			playerInfoCurrentRanking.Text = "Current Ranking "+ newRank;
			MultiplayerController.Instance.UpdatePlayerDataAfterMatch(win, rivalRank);
			playerInfoBestRanking.Text = "Best Ranking "+MultiplayerController.Instance.PlayerData.BestRanking;
			newRank = MultiplayerPlayerData.CalculateResults(true, rivalRank, currentRank);
			rivalInfoScore.Text =  "Rival score +"+Mathf.Abs(rivalRank-newRank);
			rivalInfoCurrentRanking.Text = "Current Ranking "+newRank;
			// A rival win can raise its best ranking, so the larger of the old best and the new
			// rank is shown.
			rivalBestRank = Mathf.Max(rivalBestRank, newRank);
			rivalInfoBestRanking.Text = "Best Ranking " + rivalBestRank;
		}
		// Persists the updated player data through the game manager.
		GameManagerScript.Instance.SaveGame ();
	}

	/// <summary>
	/// Hides the scores and rank buttons, so only the message and the navigation buttons remain.
	/// </summary>
	public void ShowConnectionError () {
		this.gameObject.SetActive(true);
		navigationButtons.SetActive (true);
		scoreInfo.SetActive (false);
		rankInfoButtons.SetActive (false);
		title.Size = 7;
		title.Text = "Connection Error\nPlease Check internet connection and try again";
		GameManagerScript.Instance.SaveGame ();
	}

	public void Hide(){
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the popup as it is, without changing its content.
	/// </summary>
	public void TestPause() {
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// Selects the title in CalculateAndShowScores; Normal is the default.
	/// </summary>
	public enum EndConditions {
		Normal,
		RivalLeft,
		PlayerDisconnected
	}
}
