/*
 * Editor tool that builds a fixed platform as children of this object: an optional left edge,
 * length middle pieces, then an optional right edge. While the game is not playing, LateUpdate
 * rebuilds whenever length or edge type changes, and snaps the object's y and z to the nearest
 * PlatformSpawnerScript. In play mode the component disables itself. OnEnable collects those
 * spawners, and instantiates Levels/Level0 from Resources if the scene has none. Pieces are laid
 * left to right by advancing platformEndX by each piece's width.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlatformBlockGenerator : MonoBehaviour
{
    public enum edgeElements
    {
        all,
        left,
        none,
        right
    }
    /// <summary>
    /// Number of middle pieces only; edge pieces are added on top of this count.
    /// </summary>
    [Range(1, 200)]
    public int length;
    PlatformSpawnerScript[] platformsSpawnScripts;
    public GameObject leftElement, middleElement, rightElement;
    public edgeElements PlatfromEdgesType;
    /// <summary>
    /// Running x cursor during rebuild: where the next piece is placed relative to.
    /// </summary>
    float platformEndX;
    /// <summary>
    /// World widths of one edge piece and one middle piece. Every position computed below derives
    /// from these two values.
    /// </summary>
    readonly float outsideElementsWidth = 0.7225f;
    readonly float middleElementWidth = 1.5325f;
    int lastLength;
    Transform root;
    Vector3 oldPosition;
    edgeElements oldType;
    public bool finalPlatform;

    public float translateY = 0;

    void OnEnable()
    {
        root = GetComponent<Transform>();

        platformsSpawnScripts = FindObjectsOfType<PlatformSpawnerScript>();

        if (platformsSpawnScripts.Length <= 0)
        {
            var loadedLevel = Instantiate(Resources.Load("Levels/Level0")) as GameObject;

            if (loadedLevel == null)
                Debug.LogError("Failed to load Default Level");

            platformsSpawnScripts = FindObjectsOfType<PlatformSpawnerScript>();
        }
    }

    public void setSize(int size)
    {
        length = size;
        rebuild();
    }

    /// <summary>
    /// Example: local x 0, length 3 with edges gives 3 × 1.5325 + 0.7225 = 5.32.
    /// </summary>
    public float getPlatformEndX()
    {
        if (PlatfromEdgesType == edgeElements.none)
        {
            return transform.localPosition.x + length * middleElementWidth;
        }
        else
        {
            return transform.localPosition.x + length * middleElementWidth + outsideElementsWidth;
        }
    }
    void LateUpdate()
    {
        if (!Application.isPlaying)
        {
            // lastLength starts at 0, so the first edit-mode LateUpdate with a non-zero length
            // rebuilds.
            if (length != lastLength || PlatfromEdgesType != oldType)
            {
                lastLength = length;
                oldType = PlatfromEdgesType;
                rebuild();
            }
            if (transform.position != oldPosition)
            {
                Vector3 newPosition = transform.position;
                // Only x follows the user's drag; y and z snap to the closest spawner row.
                // oldPosition is updated as well, so the snap itself does not retrigger this
                // branch.
                newPosition.y = nearestPlatformPosition().y;
                newPosition.z = nearestPlatformPosition().z;
                transform.position = oldPosition = newPosition;
            }
        }
        else
        {
            // Runs only in edit mode. In play mode the component turns off after its first
            // LateUpdate, and the pieces already built remain.
            this.enabled = false;
        }
    }
    Vector3 nearestPlatformPosition()
    {
        // Linear search by vertical distance alone. On a tie the first spawner found wins, and
        // with no spawners the zero vector is returned.
        float tempY = float.PositiveInfinity;
        Vector3 nearestPlatformPosition = new Vector3();
        foreach (PlatformSpawnerScript platform in platformsSpawnScripts)
        {
            float comparativeY = Mathf.Abs(transform.position.y - platform.transform.position.y);
            if (comparativeY < tempY)
            {
                tempY = comparativeY;
                nearestPlatformPosition = platform.transform.position;
            }
        }
        return nearestPlatformPosition;
    }
    private void rebuild()
    {

        // Clears the old pieces so repeated rebuilds do not stack. The loop relies on each
        // recycled child leaving this transform.
        while (transform.childCount > 0)
        {
            transform.GetChild(0).gameObject.Recycle();
        }

        platformEndX = transform.position.x;

        if (PlatfromEdgesType == edgeElements.all || PlatfromEdgesType == edgeElements.left)
        {
            SpawnLeftElement();
        }

        for (int i = 0; i < length; i++)
        {
            SpawnMiddleElement();
        }

        if (PlatfromEdgesType == edgeElements.all || PlatfromEdgesType == edgeElements.right)
        {
            SpawnRightElement();
        }
    }
    void SpawnLeftElement()
    {

        Vector3 position = transform.position;
        // The left piece ends at the cursor. Example: with the cursor at 0 it is centred at
        // -0.36125, and the cursor then moves to 0.7225, where the first middle piece is centred.
        position.x = platformEndX - outsideElementsWidth / 2;
        position.y += translateY;

        GameObject spawnedElem = leftElement.Spawn(position, Quaternion.identity);

        spawnedElem.transform.parent = root;

        // Only pieces whose name contains "Platform" are expected to carry a PlatformEdgeScript,
        // which is reset to its first sprite.
        if (spawnedElem.name.Contains("Platform"))
        {
            var script = spawnedElem.GetComponent<PlatformEdgeScript>();
            script.LoadDefaultSprite();
        }


        platformEndX += outsideElementsWidth;
    }
    void SpawnMiddleElement()
    {

        Vector3 position = transform.position;
        position.x = platformEndX;
        position.y += translateY;

        // Middle pieces are instantiated rather than taken from the pool. Each picks a random
        // sprite through a RandomSprite in its children.
        var spawnedElement = Instantiate(middleElement, position, Quaternion.identity) as GameObject;
        spawnedElement.GetComponentInChildren<RandomSprite>().LoadRandomSprite();
        spawnedElement.transform.parent = root;

        platformEndX += middleElementWidth;
    }
    void SpawnRightElement()
    {

        Vector3 position = transform.position;
        // The right piece is pulled back so it overlaps the last middle piece. Example: cursor
        // 5.32 gives 5.32 − 0.76625 + 0.36125 = 4.915.
        position.x = platformEndX - middleElementWidth / 2 + outsideElementsWidth / 2;
        position.y += translateY;

        // Unlike the left piece, this keeps the prefab's own rotation.
        var spawnedElem = Instantiate(rightElement, position, rightElement.transform.localRotation) as GameObject;

        spawnedElem.transform.parent = root;

        if (spawnedElem.name.Contains("Platform"))
        {
            var script = spawnedElem.GetComponent<PlatformEdgeScript>();
            script.LoadDefaultSprite();
        }

        platformEndX += outsideElementsWidth;
    }
}
