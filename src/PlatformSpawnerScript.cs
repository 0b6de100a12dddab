/*
 * Lays out an endless strip of coloured platforms ahead of this spawner as it moves right. Each
 * Update spawns until platformEndX passes the spawner's x, alternating random gaps with platforms
 * made of a pooled left edge, middle pieces and a right edge. platformEndX is the shared cursor
 * that every Spawn method advances, and lastSpawnedElementType decides what comes next. Other code
 * restarts or stops it, requests starting and ending platforms, and asks whether enemies and
 * ornaments fit on the current platform.
 */
using UnityEngine;

public class PlatformSpawnerScript : MonoBehaviour
{
    public enum SpawnedElementType { Empty, Left, Middle, Right }
    public SpawnedElementType lastSpawnedElementType { get; private set; }
    /// <summary>
    /// World x reached by everything spawned so far; Update keeps it at or beyond the spawner's
    /// position.
    /// </summary>
    public float platformEndX { get; set; }

    public GameObject spawnedElement { get; private set; }
    public GameObject leftElement, middleElement, rightElement;

    float outsideElementsWidth = 0.7225f;
    float middleElementWidth = 1.5325f;

    float lastSpawnEnemiesX;
    float lastSpawnOrnamentX;

    /// <summary>
    /// Left bound of the current platform, used by the enemy and ornament fit checks.
    /// </summary>
    float platformStartX;

    /// <summary>
    /// Stored in Awake. All pieces use its y and z, so platforms stay on the spawner's original
    /// row.
    /// </summary>
    Vector3 startPosition;

    [Range(1, 50)]
    public int minEmptyLength = 2;
    [Range(1, 50)]
    public int maxEmptyLength = 4;
    [Range(1, 50)]
    public int minPlatformLength = 5;
    [Range(1, 50)]
    public int maxPlatfromLength = 15;

    public SpawnerManager spawnerManager;
    public Transform enemiesRoot { get; private set; }
    public Transform platformsRoot { get; private set; }

    public Color LastColor { get; set; }

    void Awake()
    {
        startPosition = transform.position;
        // Both roots must exist by these names. Otherwise Find returns null and reading transform
        // throws.
        platformsRoot = GameObject.Find("PlatformsRoot").transform;
        enemiesRoot = GameObject.Find("EnemiesRoot").transform;

        if (spawnerManager == null)
        {
            spawnerManager = FindObjectOfType<SpawnerManager>();

            if (spawnerManager == null)
                Debug.LogError("spawnerManager not found on scene");
        }
    }

    void Update()
    {
        // A loop rather than one call, so a large jump in position is filled in a single frame.
        // After stopSpawning the cursor is infinite and nothing spawns.
        while (transform.position.x >= platformEndX)
            RandomSpawn(minEmptyLength, maxEmptyLength, minPlatformLength, maxPlatfromLength);
    }

    public void restart(int length = 0)
    {
        // −20 puts the cursor well left of the spawner, so the next Update fills forward from
        // there. A positive length first lays a starting platform at that point.
        platformStartX = platformEndX = lastSpawnEnemiesX = lastSpawnOrnamentX = -20;
        
		if (length > 0){
			SpawnStartingPlatform(length);
		}
    }
    public void stopSpawning()
    {
        platformStartX = platformEndX = float.PositiveInfinity;
    }

    public void restartSpawning(float Xposition, SpawnedElementType type)
    {
        // Moves the cursor and both spacing markers to half a middle width before Xposition. The
        // given type acts as history for the next RandomSpawn.
        platformStartX = platformEndX = lastSpawnEnemiesX = lastSpawnOrnamentX = Xposition - middleElementWidth / 2;
        lastSpawnedElementType = type;
    }

    void RandomSpawn(int minEmptyLength, int maxEmptyLength, int minPlatformLength, int MaxPlatformLength)
    {
        if (lastSpawnedElementType == SpawnedElementType.Right)
        {
            // Random.Range on ints excludes the upper bound, hence the +1. Example: a gap of 2 to
            // 4 widths spans 3.065 to 6.13 units.
            platformEndX += Random.Range(minEmptyLength, maxEmptyLength + 1) * middleElementWidth;
            lastSpawnedElementType = SpawnedElementType.Empty;
        }
        else{
			int platformLength = Random.Range(minPlatformLength, MaxPlatformLength + 1);
			// A platform continuing from middle pieces gets no left edge. A wide left variant
			// replaces one middle piece, so one fewer is spawned.
			if (lastSpawnedElementType != SpawnedElementType.Middle)
			{
				platformLength -= SpawnLeftElement(platformLength);
			}

			for (int i = 0; i < platformLength; i++)
			{
				SpawnMiddleElement();
			}

			SpawnRightElement(platformLength);
		}
    }
	
	void SpawnStartingPlatform(int length){
		
		SpawnLeftElement(0);
				
				
		// The starting platform gets one collider on its left piece covering the whole platform.
		// It starts from the manager's base size and offset. Example: length 4 widens it by 6.13 +
		// 1.264 = 7.394 and shifts its centre by 3.517.
		BoxCollider2D downPlatformCollider = spawnedElement.AddComponent<BoxCollider2D>();
                downPlatformCollider.size = spawnerManager.downPlatformSize;
                downPlatformCollider.offset = spawnerManager.downPlatformCenter;
		
		
		
		downPlatformCollider.size += Vector2.right*(length*middleElementWidth + outsideElementsWidth*1.75f );
		downPlatformCollider.offset += Vector2.right*(length*middleElementWidth + outsideElementsWidth*1.25f )/2;
		
		RecyclerScript temprecyclerScript = spawnedElement.GetComponent<RecyclerScript>();
                temprecyclerScript.PlatformColliderRecycler(length*middleElementWidth + 2);
				
		for(int i = 0; i < length; i++){
			SpawnMiddleElement();
		}
		
		
		
		SpawnRightElement(0);
	}
	
	public void SpawnEndingPlatform(int length){
		// Removes the last spawned piece if it is still active. The cursor then steps back one
		// middle width, so a fresh middle piece takes that place and carries the long collider.
		if (spawnedElement != null && spawnedElement.activeInHierarchy)
                {
                    spawnedElement.Recycle();
                }
				
		platformEndX -= middleElementWidth;
		SpawnMiddleElement();
		
		
		BoxCollider2D downPlatformCollider = spawnedElement.AddComponent<BoxCollider2D>();
                downPlatformCollider.size = spawnerManager.downPlatformSize;
                downPlatformCollider.offset = spawnerManager.downPlatformCenter;
				
		// Same layout as the starting platform, but widened by three edge widths instead of 1.75.
		downPlatformCollider.size += Vector2.right*(length*middleElementWidth + outsideElementsWidth*3 );
		downPlatformCollider.offset += Vector2.right*(length*middleElementWidth + outsideElementsWidth*1.25f )/2;
		
		RecyclerScript temprecyclerScript = spawnedElement.GetComponent<RecyclerScript>();
                temprecyclerScript.PlatformColliderRecycler(length*middleElementWidth + 2);
				
		for(int i = 0; i < length; i++){
			SpawnMiddleElement();
		}

		
		
		SpawnRightElement(0);
	}

	
    public int SpawnLeftElement(int length = 0)
    {
        LastColor = spawnerManager.getRandomColor();
        Vector3 position = startPosition;
        // The left edge starts each platform. It picks the colour that the following middle and
        // right pieces reuse, and sets the platform's start bound.
        platformStartX = position.x = platformEndX - outsideElementsWidth / 2;
        spawnedElement = leftElement.Spawn(position, Quaternion.identity) as GameObject;
        spawnedElement.transform.parent = platformsRoot;
        spawnedElement.GetComponentInChildren<SpriteRenderer>().color = LastColor;
        int ld = spawnedElement.GetComponent<PlatformEdgeScript>().LoadRandomSprite(length);
        lastSpawnedElementType = SpawnedElementType.Left;
        platformEndX += outsideElementsWidth;
        return ld;
    }
    public void SpawnRightElement(int length = 0)
    {
        Vector3 position = startPosition;
        position.x = platformEndX - middleElementWidth / 2 + outsideElementsWidth / 2;
        spawnedElement = rightElement.Spawn(position, Quaternion.identity) as GameObject;
        spawnedElement.transform.parent = platformsRoot;
        spawnedElement.GetComponentInChildren<SpriteRenderer>().color = LastColor;
        int ld = spawnedElement.GetComponent<PlatformEdgeScript>().LoadRandomSprite(length);
        // A wide right variant (ld = 1) shifts the piece right by one middle width. The cursor
        // still advances by one edge width only.
        spawnedElement.transform.position += Vector3.right * ld * middleElementWidth;

        lastSpawnedElementType = SpawnedElementType.Right;
        platformEndX += outsideElementsWidth;
    }
    public void SpawnMiddleElement()
    {
        Vector3 position = startPosition;
        position.x = platformEndX;
        spawnedElement = middleElement.Spawn(position, Quaternion.identity) as GameObject;
        spawnedElement.transform.parent = platformsRoot;
        platformEndX += middleElementWidth;
        spawnedElement.GetComponentInChildren<SpriteRenderer>().color = LastColor;
        lastSpawnedElementType = SpawnedElementType.Middle;
    }

    public void SpawnObjectOnPlatform(GameObject objectToSpawn)
    {

        float size = objectToSpawn.GetComponent<Renderer>().bounds.size.x;



        objectToSpawn.transform.parent = enemiesRoot;

        if (objectToSpawn.GetComponent<SpawnInitScript>())
        {
            objectToSpawn.GetComponent<SpawnInitScript>().Initialize();
        }
        // Keeps the enemy only over a platform, with room on both sides and spaced from the
        // previous enemy. Otherwise it is deactivated. Example: width 1 needs 0.5 from the start,
        // 1.1 since the last enemy and 1 before the end.
        if (lastSpawnedElementType != SpawnedElementType.Empty
            && transform.position.x - platformStartX >= size / 2
            && transform.position.x - lastSpawnEnemiesX >= 1.1f * size
           && platformEndX - transform.position.x >= size)
        {
            lastSpawnEnemiesX = transform.position.x;
        }
        else
        {
            objectToSpawn.SetActive(false);
        }
    }

    public void SpawnOrnamentOnPlatform(GameObject objectToSpawn)
    {

        float size = objectToSpawn.GetComponent<Renderer>().bounds.size.x;

        objectToSpawn.transform.parent = platformsRoot;

        if (objectToSpawn.GetComponent<SpawnInitScript>())
        {
            objectToSpawn.GetComponent<OrnamentRandomizerScript>().Randomize();
            objectToSpawn.GetComponent<SpawnInitScript>().Initialize();
        }
        if (lastSpawnedElementType != SpawnedElementType.Empty
            && transform.position.x - platformStartX >= size / 2
            && transform.position.x - lastSpawnOrnamentX >= 1.1f * size
           && platformEndX - transform.position.x >= size)
        {
            lastSpawnOrnamentX = transform.position.x;
        }
        else
        {
            // Unlike a rejected enemy, a rejected ornament is returned to the pool.
            objectToSpawn.Recycle();
        }
    }
}
