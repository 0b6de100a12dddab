/*
 * Loads the leaderboard row prefab and exposes a set of handlers with the object/EventArgs
 * signature. Of these, only afterGetScores and afterCancel act: the first starts a one-second
 * wait, and the second disables the loading indicator. tableGenerator builds no rows, and
 * inviteFriends only plays the click sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Stores;

public class LeaderboardTableGenerator : TableGenerator<LeaderboardRow> {

	public string inviteTitle;
	public string inviteMessage;

	public void afterInit(object sender, System.EventArgs e) {
	}

	public void afterLogin(object sender, System.EventArgs e) {
	}

	public void afterSendScores(object sender, System.EventArgs e) {
	}

	public void avatarLoaded(object sender, System.EventArgs e) {
	}

	public void friendsLoaded(object sender, System.EventArgs e) {
	}

	public void profileLoaded(object sender, System.EventArgs e) {
	}

	public void prizeAfterFriendInvite(object sender, System.EventArgs e) {
	}

	public void facebookException(object sender, System.EventArgs e) {
	}

	public void afterShare(object sender, System.EventArgs e) {
	}

	public void afterGetScores(object sender, System.EventArgs e) {
		StartCoroutine(getImages());
	}
	public void afterCancel(object sender, System.EventArgs e) {
		// indicator comes from the TableGenerator base class.
		indicator.enabled = false;
	}
	IEnumerator getImages()
	{
		 // Waits one second and ends without further work.
		 yield return new WaitForSeconds(1f);
	}

	void Awake()
	{
		app = Resources.Load<LeaderboardRow>("Scores/table_row") as LeaderboardRow;	
	}

	void OnDisable () {
		

	}
	
	// Use this for initialization
	void Start () {

	
	}

	public void inviteFriends()
	{
		GameManagerScript.Instance.PlaySoundEffect (DinoRunner.SoundNames.BtnClickSound);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void tableGenerator()
	{}
	IEnumerator AssignCoroutine()
	{
		yield return null;
		assingChild();
	}
}
