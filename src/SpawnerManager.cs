/*
 * Generates the level ahead of the camera. It keeps a trigger point 16 units right of the main
 * camera, and each time that point passes startPatternX it either places a prefab pattern or hands
 * control back to the two ground spawners and the random-object spawner. ResetLevel restarts those
 * spawners for the initial game state, seeds the colour and enemy spacing, and places the first
 * pattern. SpawnPattern picks where the pattern starts and then runs the spawnPattern coroutine,
 * which instantiates pooled pieces, tints them and builds their colliders. The class also loads
 * the hero, times a one-off bonus pattern and positions the chasing enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DinoRunner;
using GameStates = DinoRunner.Model.GameStates;

public class SpawnerManager : MonoBehaviour {

	/// <summary>
	/// Receives currentPatternIndex divided by the length of patternsArray, and the updated
	/// patternEndX; spawnPattern raises it once for each final block in a pattern.
	/// </summary>
	public delegate void MultiplayerPatternSpawn(float percentage, float endX);

	public event MultiplayerPatternSpawn OnMultiplayerPatternSpawn;

	public enum activeButtonsModes {
		all,
		three,
		two,
		one,
		none
	};

	public GameObject Hero { get; private set; }

	/// <summary>
	/// Removes every subscriber to the multiplayer event when this object is destroyed.
	/// </summary>
	public void OnDestroy()
	{
		OnMultiplayerPatternSpawn = null;
	}

	#region PLatform Spawning

	/// <summary>
	/// Used as world-unit widths: the first for platform edge pieces, the second for each middle
	/// segment, in left-block placement and collider sizing.
	/// </summary>
	private float  outsideElementsWidth = 2.89f / 4f;
	private float  middleElementWidth = 6.13f / 4f;

	/// <summary>
	/// Length of each run of consecutive patterns; Update draws Random.Range(min, max + 1), so both
	/// ends are included, e.g. 1..3 yields 1, 2 or 3.
	/// </summary>
	public int minPatternLength = 1;
	public int maxPatternLength = 1;
	
	/// <summary>
	/// Spacing between enemy patterns: each enemy pick moves currentEnemiesSpawnX forward by a
	/// random value in this range.
	/// </summary>
	public float minEnemiesDistance = 300;
	public float maxEnemiesDistance = 300;
	
	
	/// <summary>
	/// Only used to name the hero instance in LoadHero; endless mode overwrites it with the highest
	/// unlocked state.
	/// </summary>
	[Range(1, 5)]
	public int HeroState = 1;

	/// <summary>
	/// Holds the indices of the last two regular patterns so that neither is picked again next,
	/// when more than three patterns exist.
	/// </summary>
	private List<int> lastRandoms = new List<int>();
	
	private PlatformSpawnerScript[] platforms;
	
	/// <summary>
	/// World X where the latest pattern ends; spawnPattern advances it by each final block's end
	/// offset before spawning anything.
	/// </summary>
	[System.NonSerialized]
	public float patternEndX;
	/// <summary>
	/// Update acts only once the trigger point reaches this X; SpawnEndPlatfrom sets it to
	/// infinity, which stops pattern generation until ResetLevel.
	/// </summary>
	private float startPatternX;
	
	private Transform enemiesRoot;
	private Transform platformsRoot;
	private GameObject LeftBlock;
	
	public bool day = true;

	/// <summary>
	/// Compared with Constants.collectionObjectsLevels to decide whether this level has a bonus
	/// pattern.
	/// </summary>
	[Range(-1,999)]
	public int levelNo = 1;
	
	/// <summary>
	/// Collider offset and base size for platform pieces spawned below y = -7; pieces at or above
	/// that height use the other pair.
	/// </summary>
	[System.NonSerialized]
	public Vector2 downPlatformCenter = new Vector2(0, 2.8f);
	private Vector2 otherPlatformCenter = new Vector2(0, 3.1f);
	
	[System.NonSerialized]
	public Vector2 downPlatformSize  = new Vector2(0, 1.5f);
	private Vector2 otherPlatformSize  = new Vector2(0, .9f);
	
	public Color[] colorsArray = new Color[] {
		new Color(0.6823529f, 0.5137255f, 0.1725490196f),
		new Color(0.7450980392f, 0.5372549f, 0.09803921569f),
		new Color(0.3843137255f, 0.4470588235f, 0.1764705882f),
		new Color(0.4470588235f,0.4470588235f,0.4039215686f),
		new Color(0.7372549f, 0.3843137255f, 0.05490196078f),
		new Color(0.8784313725f, 0.5066666667f, 0.1921568627f)
	};

	/// <summary>
	/// Gap of plain ground between runs: when a run ends, the next one starts this far past
	/// patternEndX.
	/// </summary>
	public float randomPatternWidth = 50;

	/// <summary>
	/// Tint of the platform being spawned. The first platform of a pattern reuses
	/// platforms[0].LastColor, and later platforms in the pattern get a random palette entry.
	/// </summary>
	private Color LastColor;
	
	/// <summary>
	/// Decides what Update does on the next trigger: false spawns a pattern, true handles what
	/// follows the pattern just placed.
	/// </summary>
	private bool platformSpawned;
	
	public GameObject[] patternsArray;
	
	public GameObject[] patternsEnemiesArray;
	
	public GameStates initialGameState;
	
	/// <summary>
	/// Patterns left in the current run; a new count is drawn when it is zero and a pattern is
	/// about to spawn.
	/// </summary>
	private int PlatformsLeft;
	
	/// <summary>
	/// The next enemy pattern is chosen only once the trigger point has passed this X.
	/// </summary>
	private float currentEnemiesSpawnX;
	
	#endregion
	
	
	#region Enemy Chase Spawning
	
	public GameObject chasingEnemy;
	
	public GameObject finalBoss;
	
	
	#endregion

	private RandomObjectsSpawner randomObjectsSpawnerScript;
	
	private RandomOrnamentsScript randomOrnamentsScript;
	
	#region item collection prefab
	
	public GameObject TutorialPrefab;
	
	public GameObject bonusPrefab;

	/// <summary>
	/// Being static, these two keep their values across spawner instances;
	/// CollectionPrefabSpawnCheck resets them only when the level is not resumed or resurrected.
	/// </summary>
	private static float bonusPrefabTime;

	private static bool bonusPrefabSpawned;

	#endregion
	
	public activeButtonsModes activeButtonsMode;

    private Transform cameraTransform;

    public float boneCollectValue = 5f;

	/// <summary>
	/// True while spawnPattern runs; SpecialPatternCoroutine waits for it to clear.
	/// </summary>
	public bool platformIsSpawning;
	
	private Transform _transform;

	/// <summary>
	/// Multiplayer position in patternsArray; ResetLevel sets it to -1, so the first pick returns
	/// element 0.
	/// </summary>
	private int currentPatternIndex;
	/// <summary>
	/// Loaded in Awake only in multiplayer, and returned once patternsArray is used up.
	/// </summary>
	private GameObject multiplayerEndPlatform;

	#region flow methods

	void Awake()
	{
		LeftBlock = ObjectPool.findPrefabByName("PlatformLeftBlock");
		
		randomObjectsSpawnerScript = GetComponent<RandomObjectsSpawner>();
		
		randomOrnamentsScript = GetComponent<RandomOrnamentsScript>();
		// A hero is loaded from Resources only if the scene has no character yet.
		if (!FindObjectOfType<CharacterBehaviourScript>()) {
			LoadHero();
		}
		
		// Ground spawners come from RandomObjectsSpawner; indices 0 and 1 are used as the two
		// ground lines throughout.
		platforms = randomObjectsSpawnerScript.platforms;


		if (chasingEnemy) {
			// Replaces the prefab reference with the spawned instance, so every later call acts on
			// that instance.
			chasingEnemy = chasingEnemy.Spawn();
		}

		// In escape mode with a non-zero GameManagerScript.CURRENT_VS_ENEMY, the chaser starts
		// inactive.
		if (GameManagerScript.CURRENT_VS_ENEMY != 0 &&
		    initialGameState == GameStates.State_Escape) {

			chasingEnemy.SetActive (false);
		}

		Constants.BONE_COLLECT_VALUE = boneCollectValue;

		if (DinoRunner.Model.GAME_STATE == GameStates.State_Multiplayer &&
		    multiplayerEndPlatform == null) {
			multiplayerEndPlatform = Resources.Load<GameObject>("MultiplayerScene/MultiplayerEndPlatform");
		}

		_transform = transform;
	}

	void Start()
	{
		// Start runs after every Awake, so platforms is already filled here.
		enemiesRoot = platforms[0].enemiesRoot;
		platformsRoot = platforms[0].platformsRoot;

		cameraTransform = Camera.main.transform;
	}
	
	void Update()
	{
		// Puts the trigger point 16 units ahead of the camera; its X is compared with
		// startPatternX and currentEnemiesSpawnX.
		_transform.position = cameraTransform.position + Vector3.right * 16;

		if (_transform.position.x >= startPatternX) {

			// One phase per crossing. First a pattern is spawned. Next, if the run continues, the
			// ground ends are set and the trigger moves back. Once the run is over, ground
			// spawning restarts after the last pattern.
			if (!platformSpawned) {
				platformSpawned = true;

				if (PlatformsLeft == 0) {
					PlatformsLeft = Random.Range(minPatternLength, maxPatternLength + 1);
				}
				
				SpawnPattern();
				
				// The count drops after each spawn; at zero, the next crossing ends the run.
				PlatformsLeft--;
			} else if (PlatformsLeft > 0) {
				platforms[0].platformEndX = patternEndX;
				// Spawner 1 ends one middle width short of spawner 0, so SpawnPattern's comparison
				// takes spawner 0's branch for the next pattern.
				platforms[1].platformEndX = patternEndX - middleElementWidth;
				// Sets the trigger 20.48 before the pattern end, e.g. patternEndX 100 gives 79.52,
				// so the next pattern of the run spawns once the trigger point passes it.
				startPatternX = patternEndX - 20.48f;

				platformSpawned = false;
			} else {
				platformSpawned = false;

				// Ground resumes at patternEndX, and the next run starts randomPatternWidth later,
				// e.g. 100 + 50 = 150.
				startPatternX = patternEndX + randomPatternWidth;
				platforms[0].restartSpawning(patternEndX, PlatformSpawnerScript.SpawnedElementType.Middle);
				platforms[1].restartSpawning(patternEndX, PlatformSpawnerScript.SpawnedElementType.Right);
				
				randomObjectsSpawnerScript.StartSpawning();
			}
		}
	}

	public void ResetLevel() 
	{
		gameObject.SetActive(true);
		
		currentPatternIndex = -1;
		
		// Stops any pending bonus wait and any unfinished spawnPattern coroutine from the previous
		// run.
		StopAllCoroutines();
		
		// Each state restarts ground spawner 0 with its own value, aligns spawner 1's end to it
		// and chooses what the random spawner produces; VS restarts nothing.
		switch (initialGameState) {
			
			case GameStates.State_Chase:
				chasingEnemy.GetComponent<EnemyChasingController>().ResetState(true);
				
				// Chase on level 45 uses 50 instead of 30.
				platforms[0].restart(GameManagerScript.CurrentLevelNumber == 45? 50 : 30);
				platforms[1].platformEndX = platforms[0].platformEndX;
				
				randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.OnlyOrnaments);
				break;
			case GameStates.State_Standard:
				platforms[0].restart(40);
				platforms[1].platformEndX = platforms[0].platformEndX;

				randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.All);
				break;
			case GameStates.State_VS:
			   	break;
			case GameStates.State_Escape:
                // A fresh escape run resets the chaser. A resumed or resurrected run hides the
                // chaser and spawns the ground as in standard mode.
                if (!GameManagerScript.IsResumedOrRessurect) {
					chasingEnemy.GetComponent<EnemyChasingController>().ResetState(false);
					
					platforms[0].restart(30);
					platforms[1].platformEndX = platforms[0].platformEndX;
					
					randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.OnlyOrnaments);
				} else {
					chasingEnemy.SetActive(false);
					
					platforms[0].restart(40);
					platforms[1].platformEndX = platforms[0].platformEndX;
					
					randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.All);
				}
				break;
			
			case GameStates.State_Multiplayer:
				platforms[0].restart(40);
				platforms[1].platformEndX = platforms[0].platformEndX;

				randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.All);
				break;		
	
			default:
				platforms[0].restart(40);
				platforms[1].platformEndX = platforms[0].platformEndX;

				randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.All);
			 	break;
		}
		
		platformSpawned = false;

		// The first pattern starts where the restarted ground ends.
		startPatternX = platforms[0].platformEndX;
		PlatformsLeft = 0;
		
		LastColor = colorsArray[Random.Range(0, colorsArray.Length)];
		
		currentEnemiesSpawnX = Random.Range(minEnemiesDistance, maxEnemiesDistance);
		
		CollectionPrefabSpawnCheck();
		
		// Places the first pattern now, without counting it against PlatformsLeft.
		SpawnPattern();
	}
	
	/// <summary>
	/// Finds this level among the nine collection-object levels and stops at the first match. If
	/// that object is not collected, a fresh start draws a new bonus time; a resume keeps the old
	/// one. Waiting starts only if the bonus was not already placed.
	/// </summary>
	void CollectionPrefabSpawnCheck()
	{
		if (bonusPrefab) {
			for (int i = 0; i < 9; i++) {
				if (DinoRunner.Constants.collectionObjectsLevels [i] == levelNo) {
					if (GameManagerScript.Instance.heroGameState.collectionObject[i] == false) {
						
						if (!GameManagerScript.IsResumedOrRessurect) {
							bonusPrefabSpawned = false;
							bonusPrefabTime = Random.Range(Constants.bonusPrefabTimes[0], Constants.bonusPrefabTimes[1]);
						}
							
								
						if (bonusPrefabSpawned == false) {
							StartCoroutine(WaitForBonusPrefab());
						}
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Checks once per second, waiting at least one second even if the time has already passed. It
	/// exits when the level time reaches bonusPrefabTime or the bonus is flagged as placed, then
	/// marks it placed and queues it.
	/// </summary>
	IEnumerator WaitForBonusPrefab()
	{		
		do {
			yield return new WaitForSeconds(1);
			
		} while (bonusPrefabSpawned == false && RunnerGameController.LevelTime() < bonusPrefabTime);
		
		bonusPrefabSpawned = true;
		
		SpawnSpecialPattern(bonusPrefab);
	}
	
	#endregion	
	
	#region common methods
	
	/// <summary>
	/// Starts the pattern at whichever ground spawner reaches farther. A tie goes to spawner 0,
	/// whose last element is recycled. Otherwise a left edge block first closes spawner 1's ground.
	/// Afterwards both ground spawners and random-object spawning stop until Update restarts them.
	/// </summary>
	private void SpawnPattern(GameObject pattern = null)
	{
        // An infinite end means spawner 0 has no ground end yet, so it falls back to patternEndX.
        if (platforms[0].platformEndX == Mathf.Infinity) {
            platforms[0].platformEndX = patternEndX;
        }
		
        GameObject patternToSpawn;
		
		if (pattern) {
			patternToSpawn = pattern;
		} else {
			patternToSpawn = ChoosePattern();
		}
		
		// Both ends are normalised here because they are compared next.
		if (platforms[0].platformEndX == Mathf.Infinity) {
			platforms[0].platformEndX = patternEndX;
		}
		if (platforms[1].platformEndX == Mathf.Infinity) {
			platforms[1].platformEndX = patternEndX;
		}
		if (platforms[0].platformEndX >= platforms[1].platformEndX) {

			platforms[0].spawnedElement.Recycle();
			
			startPatternX = platforms[0].platformEndX;

			patternEndX = platforms[0].platformEndX;
			
			// The pattern origin is half a middle width before the ground end, e.g. end 100 gives
			// 100 - 0.76625 = 99.23375.
			StartCoroutine(spawnPattern(patternToSpawn, new Vector3(platforms[0].platformEndX - middleElementWidth / 2, 0, 0)));
		} else {
			startPatternX = platforms[1].platformEndX;
			patternEndX = platforms[1].platformEndX;
			
			// Places the edge block one middle width plus half an edge width before spawner 1's
			// end, at spawner 0's height, e.g. 100 - 1.5325 - 0.36125 = 98.10625.
			var blockTemp = LeftBlock.Spawn(platformsRoot,
				new Vector3(startPatternX - middleElementWidth - (outsideElementsWidth / 2),
					platforms[0].transform.position.y, 0));


			SpriteRenderer spriteRenderer = blockTemp.GetComponentInChildren<SpriteRenderer>();
			// The block takes spawner 0's current colour.
			spriteRenderer.color = platforms[0].LastColor;
			blockTemp.GetComponent<PlatformEdgeScript>().LoadDefaultSprite();	                  
                         

			StartCoroutine(spawnPattern(patternToSpawn, new Vector3(platforms[1].platformEndX - middleElementWidth / 2, 0, 0)));
		}
		randomObjectsSpawnerScript.stopSpawning();
		
		platforms[0].stopSpawning();
		platforms[1].stopSpawning();
	}

	GameObject ChoosePattern() {
		if (DinoRunner.Model.GAME_STATE == GameStates.State_Multiplayer) {
			return ChoosePatternMultiplayer();
		}
		
		return ChoosePatternSinglePlayer();
	}

	/// <summary>
	/// Goes through patternsArray in order; after the last entry, every further call returns the
	/// end platform.
	/// </summary>
	GameObject ChoosePatternMultiplayer() {
		currentPatternIndex++;
		
		if (currentPatternIndex >= patternsArray.Length) {
			return multiplayerEndPlatform;
		}
		
		return patternsArray[currentPatternIndex];
	}

	/// <summary>
	/// Returns a regular pattern until the trigger point passes currentEnemiesSpawnX, or always if
	/// there are no enemy patterns. It then returns one random enemy pattern and pushes the
	/// threshold forward. With more than three regular patterns, it redraws until the index is not
	/// one of the last two, e.g. after 4 and 1, a draw of 1 is redrawn.
	/// </summary>
	GameObject ChoosePatternSinglePlayer() {
		if (_transform.position.x < currentEnemiesSpawnX || patternsEnemiesArray.Length == 0) {
			
			int platformRandom;
			
			if (patternsArray.Length > 3) {
				platformRandom = Random.Range(0, patternsArray.Length);
				
				while (lastRandoms.Contains(platformRandom)) {
					platformRandom = Random.Range(0, patternsArray.Length);
				}
				
				lastRandoms.Add(platformRandom);
				
				if (lastRandoms.Count > 2) {
					lastRandoms.RemoveAt(0);
				}
			} else {
				platformRandom = Random.Range(0, patternsArray.Length);
			}
			
			return patternsArray[platformRandom];
		} else {
			currentEnemiesSpawnX += Random.Range(minEnemiesDistance, maxEnemiesDistance);
			return patternsEnemiesArray[Random.Range(0, patternsEnemiesArray.Length)];
		}
	}
	
	/// <summary>
	/// The first loop has no yield, so patternEndX is updated before SpawnPattern returns and
	/// Update can read it at once. The second loop spawns the pieces and waits a frame before each
	/// platform and each non-block child, which spreads the work over several frames.
	/// </summary>
	private IEnumerator spawnPattern(GameObject platformToSpawn, Vector3 position, bool added = false)
	{
		platformIsSpawning = true;
		
		bool firstPattern = true;
		
		
		foreach (Transform child in platformToSpawn.transform) {
			
			var platfromBlockGenerator = child.GetComponent<PlatformBlockGenerator>();
			if (platfromBlockGenerator && platfromBlockGenerator.finalPlatform) {
				
				patternEndX += platfromBlockGenerator.getPlatformEndX();

				if (OnMultiplayerPatternSpawn != null) {
					OnMultiplayerPatternSpawn(((float)currentPatternIndex) / ((float)patternsArray.Length), patternEndX);
				}
			}
		}
		
		foreach (Transform child in platformToSpawn.transform) {
			
			var script = child.GetComponent<PlatformBlockGenerator>();
			if ((script) != null) {
				
				bool first_element = false;
				
				// Only children named PlatformPattern are tinted and get ornaments and a collider;
				// other block generators just spawn their sub-children.
				var platform = (child.name == "PlatformPattern");
				
				if (platform) {
					
					if (firstPattern == false) {
						LastColor = colorsArray[Random.Range(0, colorsArray.Length)];
					} else {
						LastColor = platforms[0].LastColor;
					    firstPattern = false;
					}
					
					// A final platform passes its colour back to spawner 0, so the next left block
					// and the next pattern's first platform reuse it.
					if (script.finalPlatform) {
						platforms[0].LastColor = LastColor;
					}
					
					yield return null;
					
					randomOrnamentsScript.spawnOrnaments(script.length, position + child.transform.localPosition, platformsRoot);
					
				}
				
				foreach (Transform subChild in child.transform) {
					// Each sub-child is mapped to its pooled prefab and spawned at the origin plus
					// the child's and the sub-child's local offsets.
					GameObject tmp = ObjectPool.findPrefabByName(subChild.gameObject);
					tmp = tmp.gameObject.Spawn(platformsRoot, position + child.transform.localPosition + subChild.transform.localPosition, subChild.transform.rotation);
					
					if (platform) {
						
						tmp.GetComponentInChildren<SpriteRenderer>().color = LastColor;
						
						// Only the first piece of a platform gets a collider, and it is widened to
						// cover the whole platform.
						if (!first_element) {
							first_element = true;
							BoxCollider2D boxCollider2D = tmp.AddComponent<BoxCollider2D>();
							
							RecyclerScript recycler = tmp.GetComponent<RecyclerScript>();
							recycler.PlatformColliderRecycler(script.length * middleElementWidth + 2);
							
							boxCollider2D.offset = tmp.transform.position.y < -7? downPlatformCenter : otherPlatformCenter;
							boxCollider2D.size = tmp.transform.position.y < -7? downPlatformSize : otherPlatformSize;							
							
							// Widening depends on the edges, e.g. all edges with length 4 add
							// 4*1.5325 + 0.7225*1.75 = 7.394375 to the size and 3.5165625 to the
							// offset.
							switch (script.PlatfromEdgesType) {
							case PlatformBlockGenerator.edgeElements.all:
								boxCollider2D.size += Vector2.right * (script.length * middleElementWidth + outsideElementsWidth * 1.75f);
								boxCollider2D.offset += Vector2.right * (script.length * middleElementWidth + outsideElementsWidth * 1.25f) / 2;
								
								break;
							case PlatformBlockGenerator.edgeElements.left:
								boxCollider2D.size += Vector2.right * (script.length * middleElementWidth + outsideElementsWidth);
								boxCollider2D.offset += Vector2.right * (script.length * middleElementWidth + outsideElementsWidth * .5f) / 2;
								break;
							case PlatformBlockGenerator.edgeElements.none:
								boxCollider2D.size += Vector2.right * (script.length * middleElementWidth);
								boxCollider2D.offset += Vector2.right * (script.length * middleElementWidth) / 2;
								break;
							case PlatformBlockGenerator.edgeElements.right:
								boxCollider2D.size += Vector2.right * (script.length * middleElementWidth + outsideElementsWidth);
								boxCollider2D.offset += Vector2.right * (script.length * middleElementWidth - outsideElementsWidth * .25f) / 2;
								break;
							default:
								break;
							}
							
						}
						
					}
										
				}
				
			} else {
				// Children without a block generator spawn one per frame under enemiesRoot.
				yield return null;

				GameObject tmp = ObjectPool.findPrefabByName(child.gameObject);
				GameObject spawned = tmp.gameObject.Spawn(position + child.transform.localPosition, child.transform.rotation);
				spawned.transform.parent = enemiesRoot;
			}
		}
		
		platformIsSpawning = false;
	}
	
	public Color getRandomColor()
	{
		//знаходження рандомного кольира з сет колиров
		return colorsArray[Random.Range(0, colorsArray.Length)];
	}
	
	
	
	/// <summary>
	/// Records spawner 0's current end, falling back to patternEndX. It then switches to ornaments
	/// only, builds the ending platform and stops Update from triggering again. The return value is
	/// the end as it was before the ending platform was added.
	/// </summary>
	public float SpawnEndPlatfrom()
	{
		if (platforms[0].platformEndX == Mathf.Infinity) {
			platforms[0].platformEndX = patternEndX;
		}
		float platformEndX = platforms[0].platformEndX;

		randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.OnlyOrnaments);
		
		platforms[0].SpawnEndingPlatform(75);
		
		PlatformsLeft = 0;
		startPatternX = Mathf.Infinity;
		platforms[1].stopSpawning();
		
		return platformEndX;
	}

	#endregion

	#region chase methods

	public void EnemyRunEnd()
	{
		// Escape mode slows the chaser; every other state makes it run fast.
		if (initialGameState == GameStates.State_Escape) {
			chasingEnemy.GetComponent<EnemyChasingController>().Slow();
		} else {
			chasingEnemy.GetComponent<EnemyChasingController>().RunFast();
		}
	}

	public void startEndChase()
	{
		// The chaser is placed relative to the camera, and its z is then forced to 0.
		chasingEnemy.transform.position = Camera.main.transform.position + Constants.enemyChasingInitialPosition;
		
		chasingEnemy.transform.position = new Vector3(chasingEnemy.transform.position.x, chasingEnemy.transform.position.y, 0);
		
		chasingEnemy.GetComponent<EnemyChasingController>().ChaseEnd();
	}
	
	public void StartCutSceneChase()
	{
		// Positioned relative to this spawner, which sits 16 units ahead of the camera.
		chasingEnemy.transform.position = transform.position + Constants.enemyChasingCutScene1Init;
		chasingEnemy.transform.position = new Vector3(chasingEnemy.transform.position.x, chasingEnemy.transform.position.y, 0);
		chasingEnemy.GetComponent<EnemyChasingController>().CutScene(1);
	}
	
	
	#endregion

	/// <summary>
	/// Always loads HeroStates/HeroMultiple. HeroState only names the instance, and HeroState1 is
	/// tried only if that load returns null.
	/// </summary>
	void LoadHero()
	{
		GameObject character = Resources.Load<GameObject>("HeroStates/HeroMultiple"); 

		if(DinoRunner.Model.GAME_STATE == GameStates.State_Endless) {
			HeroState = GameManagerScript.Instance.MaxUnlockedHeroState ();
			
		}
		if (character != null) {
			character = (GameObject)Instantiate(character);
			character.name = "HeroState" + HeroState;
		} else {
			Debug.LogError("Failed to load hero:" + HeroState);
			Debug.LogError("Trying to load Default hero:");
			character = (GameObject)Instantiate(Resources.Load("HeroStates/HeroState1"));
			
			if (character == null) {
				Debug.LogError("Failed to load Default Level");
			}
		}
		
		Hero = character;
		
		GameManagerScript.Instance.currentHeroState = HeroState;

	}

    public void winChase()
    {
        // Places the chaser 15 right and 2 up from the character and reactivates it, since it may
        // have been inactive.
        chasingEnemy.transform.position = GameObject.FindObjectOfType<CharacterBehaviourScript>().transform.position + Vector3.right * 15f + Vector3.up * 2;
        chasingEnemy.SetActive(true);
        chasingEnemy.GetComponent<EnemyChasingController>().SlowToWin();
    }

	/// <summary>
	/// A null pattern is only logged. With stopGeneratePatter set, random-object spawning stops at
	/// once instead of when the pattern spawns.
	/// </summary>
	public void SpawnSpecialPattern (GameObject pattern, bool stopGeneratePatter = false)
	{
		if (pattern != null) {

			StartCoroutine (SpecialPatternCoroutine (pattern));
			if (stopGeneratePatter) {
				randomObjectsSpawnerScript.stopSpawning ();
			}
		} else {
			Debug.LogError ("special pattern is null");
		}
	}

	/// <summary>
	/// Waits frame by frame until no spawnPattern is running. Setting platformSpawned first makes
	/// Update's next trigger treat this as a just-spawned pattern.
	/// </summary>
	private IEnumerator SpecialPatternCoroutine(GameObject pattern) {

		while(platformIsSpawning) {
			yield return null;
		}
		platformSpawned = true;
		SpawnPattern (pattern);
		
	
	}

}
