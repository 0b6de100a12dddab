/*
 * Builds the level-select grid: for each stage it instantiates nine level tiles in a
 * three-by-three layout scaled to the camera, names them by stage and level, and parents them,
 * inactive, under the LevelsLayout child. Tile looks come from the shared GameLevels status:
 * locked tiles are darkened with a padlock, others show their number, and completed ones get three
 * fang sprites filled by their progress. loadLevels also unlocks the level after the completed one
 * in that shared array before reading it. Tiles are kept by name for getLevels; a second call adds
 * the same names again, and Dictionary.Add throws on duplicate keys.
 */
using System.Collections.Generic;
using DinoRunner;
using UnityEngine;

public class LevelsWidgetScript : MonoBehaviour
{
    private int LevelsCount;
    private int StagesCount;
    public GameObject level;
    public Sprite[] fangs;
    GameObject LevelsLayout;
    float space;
    public Sprite[] levelSprite;
    /// <summary>
    /// Keyed by object name, e.g. "Level_2_10" for the first tile of stage 2, since levelNum keeps
    /// counting across stages.
    /// </summary>
    Dictionary<string, GameObject> _levels = new Dictionary<string, GameObject>();
    GameLevels levels ;
    int levelsInStage = 9;
    public Sprite padlock;


    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public Dictionary<string, GameObject> getLevels()
    {
        return _levels;
    }

    public void loadLevels()
    {
        // Space is one seventh of the camera's visible width, enlarged by 1.11; e.g. orthographic
        // size 5 and aspect 1.6 give width 16, 16/7 ≈ 2.286, then ≈ 2.537.
        space = Camera.main.orthographicSize * Camera.main.aspect * 2;
        space = space / 7;
        space *= 1.11f;


        levels = GameManagerScript.Instance.gameLevels;

        // Integer division drops levels beyond a multiple of nine; e.g. 30 levels give 3 stages
        // and 27 tiles.
        StagesCount = levels.gameLevelsArray.Length / 9;
        LevelsLayout = transform.Find("LevelsLayout").gameObject;
        
        float y_offset = 0;
        float y_start_val = transform.localScale.y + space * 2.16f;
        float x_offset = 0;
        float x_start_val = transform.localScale.x - space  * 1.52f;
        int levelNum = 1;
        int completedLevel = GetComponent<WorldsWidgetScript>().completedLevel();

        for (int j = 0; j < StagesCount; j++)
        {
            // Every stage restarts from the same start values, so all stages' grids share the same
            // positions.
            y_offset = y_start_val;
            x_offset = x_start_val;

            for (int i = 0; i < levelsInStage; i++)
            {
                // Columns step by 1.2 spaces; at i = 0, 3 and 6 x resets and y drops a row, so the
                // first row sits one step below the start value.
                x_offset += space *1.2f ;
                if (i % 3 == 0)
                {
                    y_offset -= space*1.2f;
                    x_offset = x_start_val;
                }
                Vector3 pos = new Vector3(x_offset, y_offset);
                GameObject levelObj = (GameObject)Instantiate(level, pos,
                    Quaternion.identity);

                levelObj.name = "Level_" + (j + 1) + "_" + levelNum;

                SpriteRenderer[] levelSprites = levelObj.GetComponentsInChildren<SpriteRenderer>();

                // levelSprite needs an entry for each stage, indexed by the zero-based stage.
                levelObj.GetComponent<SpriteRenderer>().sprite = levelSprite[j];

                Vector3 localScale = levelObj.transform.localScale;
                // The factor is the camera's half-width over 10.24; e.g. half-width 8 scales the
                // tile by about 0.78.
                localScale *= Camera.main.aspect * Camera.main.orthographicSize / 10.24f;
                levelObj.transform.localScale = localScale;

                // Logical Part (locked completed etc)

                if (levelNum == completedLevel && levelNum < levels.gameLevelsArray.Length)
                {
                    // Array entries are zero-based and levels one-based, so finishing level 5
                    // unlocks entry 5, which is level 6; the length check stops past the last
                    // level.
                    levels.gameLevelsArray[levelNum].LevelStatus = LevelStatuses.Unlocked;
                }

                bool isLocked = false;
                bool isCompleted = false;
                switch (levels.gameLevelsArray[levelNum - 1].LevelStatus)
                {
                    case LevelStatuses.Locked:
                        levelObj.GetComponent<SpriteRenderer>().color = new Color(0.1f, 0.1f, 0.1f, 1);
                        // Child sprite renderers are used by position: index 4 takes the padlock
                        // and indices 1 to 3 the fangs, so the tile prefab must keep that order.
                        levelSprites[4].sprite = padlock;
                        levelSprites[4].transform.localScale = new Vector2(0.7f, 0.7f);
                        isLocked = true;
                        break;
                    case LevelStatuses.Unlocked:
                        levelObj.GetComponentInChildren<TypogenicText>().Text = levelNum.ToString();

                        break;
                    case LevelStatuses.Completed:
                        levelObj.GetComponentInChildren<TypogenicText>().Text = levelNum.ToString();
                        isCompleted = true;
                        break;
                }

                // Stage from level number, e.g. level 10 gives ceil(1.11) = 2. Each progress step
                // swaps one more of the three slots from fangs[StageNum] to fangs[0]; TwoCanine on
                // level 10 sets slots 1 and 2 to fangs[0] and slot 3 to fangs[2], so fangs needs
                // StagesCount + 1 entries.
                int StageNum = (int)Mathf.Ceil(levelNum / 9f);

                if(!isLocked && isCompleted)
                {
                    switch (levels.gameLevelsArray[levelNum - 1].levelProgress)
                    {
                        case LevelProgress.None:
                            levelSprites[1].sprite = fangs[StageNum];
                            levelSprites[2].sprite = fangs[StageNum];
                            levelSprites[3].sprite = fangs[StageNum];
                            break;
                        case LevelProgress.OneCanine:
                            levelSprites[1].sprite = fangs[0];
                            levelSprites[2].sprite = fangs[StageNum];
                            levelSprites[3].sprite = fangs[StageNum];
                            break;
                        case LevelProgress.TwoCanine:
                            levelSprites[1].sprite = fangs[0];
                            levelSprites[2].sprite = fangs[0];
                            levelSprites[3].sprite = fangs[StageNum];
                            break;
                        case LevelProgress.ThreeCanine:
                            levelSprites[1].sprite = fangs[0];
                            levelSprites[2].sprite = fangs[0];
                            levelSprites[3].sprite = fangs[0];
                            break;
                    }

                }

                _levels.Add(levelObj.name, levelObj);
                levelObj.transform.parent = LevelsLayout.transform;
                // Tiles are created inactive.
                levelObj.SetActive(false);
                levelNum++;
            }
        }
    }
}
