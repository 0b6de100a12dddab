/*
 * Drives the in-game HUD from HeroGameState. Start caches child components, and some of them only
 * outside multiplayer. RestartUI resets the view for the current game state one frame later, then
 * refreshes the bar, meats, hearts and endless distance every 0.05 seconds. RestartUIMultiplayer
 * runs a separate loop that maps the character's x position to the slider and shows the distance
 * to the ghost. Each restart stops all coroutines first, so only one loop runs at a time; both
 * depend on references cached in Start.
 */
using UnityEngine;
using System.Text;
using System.Collections;

public class UIScript : MonoBehaviour 
{
	private HeroGameState hero;
	private MultiplayerCharacterController multiplayerCharacterController;
	/// <summary>
	/// Found on first access and cached; while no controller exists, FindObjectOfType runs again on
	/// every access.
	/// </summary>
	public MultiplayerCharacterController MultiplayerCharacterController{
		get{
			if(multiplayerCharacterController == null)
				multiplayerCharacterController = GameObject.FindObjectOfType<MultiplayerCharacterController>();
			return multiplayerCharacterController;
		}
	}

	private BarScript barScript;
	private Slider sliderScript;
	private BarShakeController barShake;
	private BarShakeController sliderShake;
	
	private TypogenicText scoreText;

	private GameObject distanceObject;
	private TypogenicText distanceValue;

	private Transform LifePoints;

	private StringBuilder builder;
	float multiplayerProgressValue;
	/// <summary>
	/// The -1 sentinels make the first comparison after a restart differ for non-negative counts,
	/// so meats and hearts are redrawn.
	/// </summary>
	int lastMeatValue = -1;
	int lastPointsValue = -1;

	private Transform _transform;
	/// <summary>
	/// Hides Component.transform with a cached GetComponent lookup, which every transform use in
	/// this class goes through.
	/// </summary>
	private Transform transform{
		get{
			if(_transform == null)
				_transform = GetComponent<Transform>();
			return _transform;
		}
	}
	
	private float percentageTargetX;
	private float percentageValue;
	void Start()
	{
		hero = GameManagerScript.Instance.heroGameState;

		sliderScript = GetComponentInChildren<Slider>();

		// In multiplayer, barShake, LifePoints and barScript are not looked up and stay null, so
		// the standard-mode paths that use them must not run there.
		if(DinoRunner.Model.GAME_STATE != DinoRunner.Model.GameStates.State_Multiplayer){
			barShake=transform.Find("RageBar").GetComponent<BarShakeController>();
			LifePoints = transform.Find("LifePoints");
			barScript = GetComponentInChildren<BarScript>();
		}

		sliderShake=transform.Find("SliderRunner").GetComponent<BarShakeController>();

		scoreText = GetComponentInChildren<TypogenicText>();

		distanceObject = transform.Find("DistanceObject").gameObject;
		distanceValue = distanceObject.transform.Find("DistanceValue").GetComponent<TypogenicText>();
	}
	
	public void RestartUI()
	{
		StopAllCoroutines();
		StartCoroutine( RestartUIView() );
		StartCoroutine( UpdateUI() );
		// Assigned after the coroutines start but before either reads it, because both yield
		// before first use.
		builder = new StringBuilder(32);
	}
	IEnumerator RestartUIView()
	{
		lastMeatValue = -1;lastPointsValue=-1;
		yield return null;
		distanceObject.SetActive(false);
		switch (DinoRunner.Model.GAME_STATE)
		{
		case DinoRunner.Model.GameStates.State_Standard:
			barScript.gameObject.SetActive( true );
			barScript.CurrentValue = hero.rageBarValue;
			sliderScript.gameObject.SetActive( false );
			barShake.ShakeActive(true);
			sliderShake.ShakeActive(false);
			break;
		case DinoRunner.Model.GameStates.State_VS:
		case DinoRunner.Model.GameStates.State_Chase:
		case DinoRunner.Model.GameStates.State_Escape:
		case DinoRunner.Model.GameStates.State_Inactive:
			barScript.gameObject.SetActive( false );
			sliderScript.gameObject.SetActive( true );
			sliderScript.SetCurrentValue(hero.runBarValue);
			barShake.ShakeActive(false);
			sliderShake.ShakeActive(true);
			// Chase moves the slider start to the right end and escape moves it to the left; the
			// other slider states leave it where it is.
			if (DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_Chase) {
				sliderScript.transform.Find("SliderStart").transform.localPosition = new Vector3(4.77f,0.0f);
			} else if (DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_Escape){
				sliderScript.transform.Find("SliderStart").transform.localPosition = new Vector3(-4.77f,0.0f);
			}
			break;
		case DinoRunner.Model.GameStates.State_Endless :
			distanceObject.SetActive(true);
			barScript.gameObject.SetActive( false );
			sliderScript.gameObject.SetActive( false );
			break;
		}
		ResetLifePoint();
		// The score text takes a fixed dark color when a SpawnerManager exists and reports day,
		// and white otherwise.
		if(FindObjectOfType<SpawnerManager>() && FindObjectOfType<SpawnerManager>().day){
			scoreText.setColor(new Color(0.39f,0.14f,0.03f));
		}
		else{
			scoreText.setColor(Color.white);
		}
		GetComponent<ScreenRelativePosition> ().enabledWhilePlaying = false;
	}
	
	IEnumerator UpdateUI()
	{

		yield return new WaitForSeconds( 0.05f );
		
		RefreshView();

		// Each pass starts a fresh UpdateUI, so the refresh repeats every 0.05 seconds until
		// StopAllCoroutines runs.
		StartCoroutine( UpdateUI() );		
	}
	
	public void RestartUIMultiplayer()
	{
		StopAllCoroutines();
		multiplayerProgressValue=0f;
		// Defaults until UpdateMultiplayerBar supplies values: with target 200 and percentage 0.2,
		// x = 100 gives 100 / 200 * 0.2 * 100 = 10 on the slider.
		percentageTargetX=200f;
		percentageValue=0.2f;
		StartCoroutine( UpdateUIMultiplayer() );
		builder=new StringBuilder(32);
	}

	IEnumerator UpdateUIMultiplayer()
	{
		yield return new WaitForSeconds( 0.2f );
		while(true){
		yield return new WaitForSeconds( 0.05f );
		multiplayerProgressValue = transform.position.x / percentageTargetX * percentageValue * 100;
		sliderScript.SetCurrentValue(multiplayerProgressValue);
			if(lastMeatValue!=hero.levelMeatsCollected){
				ShowMeatsValue();
			}

			builder.Length = 0;
			// Rounded to steps of 0.2 and signed: 1.13 gives 5.65, which rounds to 6 and becomes
			// +1.2. Zero also shows a plus sign. The text is reassigned only when it changes.
			float distance = Mathf.Round(MultiplayerCharacterController.DistanceFromGhost/0.2f)*0.2f;
			if(distance >= 0.0f) builder.Append("+");
			builder.AppendFormat("{0:0.0}", distance);
			if(distanceValue.Text != builder.ToString()){
				distanceValue.Text = builder.ToString();
			}

		}
	}
	public void UpdateMultiplayerBar(float percentage, float endX){
		percentageTargetX=endX;
		percentageValue=percentage;
	}

	public void RefreshView()
	{
		// Standard and endless write the rage bar and the other states write the slider; in
		// endless the bar was hidden by RestartUIView but is still updated.
		if(DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_Standard
			|| DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_Endless) {
			barScript.CurrentValue = hero.rageBarValue;
		}
		else {
			sliderScript.SetCurrentValue(hero.runBarValue);
		}
		
		if(lastMeatValue!=hero.levelMeatsCollected){
			ShowMeatsValue();
		}
		if(lastPointsValue != hero.currentLifePoints){
			ShowLifePoints();
		}
		if(DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_Endless){
			builder.Length = 0;
			// Endless distance is shown rounded to even numbers: 37.4 halves to 18.7, rounds to 19
			// and shows 38.
			builder.Append(Mathf.Round(hero.currentDistance/2)*2+"");
			distanceValue.Text = builder.ToString();
		}
	}
	private void ShowMeatsValue(){
		lastMeatValue=hero.levelMeatsCollected;
		builder.Length = 0;
		builder.Append(hero.levelMeatsCollected);
		scoreText.Text = builder.ToString();
	}
	
	public void ActiveUI(bool value)
	{
		// Standard shakes the rage bar and every other state shakes the slider; the null checks
		// cover calls made before Start, or in multiplayer where the rage bar was never looked up.
		if(DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_Standard)
		{
			if (barShake != null)
				barShake.ShakeActive(value);
		}
		else
		{
			if (sliderShake != null)
				sliderShake.ShakeActive(value);
		}
	}

	public void ShowLifePoints(){
		// Hearts are taken in child order: the first currentLifePoints children are shown and the
		// rest hidden, so 2 points over 3 hearts shows two and hides the third.
		var points = lastPointsValue= hero.currentLifePoints;
		foreach (Transform point in LifePoints)
		{
			if(points > 0){
				point.gameObject.SetActive(true);
				point.gameObject.GetComponent<HeartLifePoint>().Show();

			} else {
				point.gameObject.GetComponent<HeartLifePoint>().Hide(true);
			}
			points--;
		}
			
		
	}
	public void ResetLifePoint(){
		foreach (Transform point in LifePoints)
		{
				point.gameObject.GetComponent<HeartLifePoint>().Hide(false);
		}
	}
}
