using GooglePlayGames;
using UnityEngine;


/// <summary>
/// Ranking, stats and achievement progress for the local player, saved to PlayerPrefs under a fixed
/// key.
/// </summary>
public class MultiplayerPlayerData
{
    public const float maxRankingChange = 35f;
    public const int winBonusRanking = 2;
    public const int looseBonusRanking = 1;
    public const int minRanking = 0;

    /// <summary>
    /// These flags are set only by InitialCheckAchievements and stop further win or run increments.
    /// </summary>
    private bool winAchievementsFinished = false;
    private bool runAchievementsFinished = false;

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    /// <value>The identifier.</value>
    public string Id
    { get; set; }

    /// <summary>
    /// Gets the rating.
    /// </summary>
    /// <value>The rating.</value>
    public int Ranking
    { get; set; }

    /// <summary>
    /// Gets the best rating.
    /// </summary>
    /// <value>The best rating.</value>
    public int BestRanking
    { get; set; }

    /// <summary>
    /// Gets the distance.
    /// </summary>
    /// <value>The distance.</value>
    public float Distance
    { get; set; }

    /// <summary>
    /// Gets the unreported distance.
    /// </summary>
    /// <value>The unreported distance.</value>
    public float UnreportedDistance
    { get; set; }

    /// <summary>
    /// Gets the games.
    /// </summary>
    /// <value>The games.</value>
    public int Games
    { get; set; }

    /// <summary>
    /// Gets the wins.
    /// </summary>
    /// <value>The wins.</value>
    public int Wins
    { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="MultiplayerPlayerData"/> auto singining enabled.
    /// </summary>
    /// <value><c>true</c> if auto sing in enabled; otherwise, <c>false</c>.</value>
    public bool AutoSingInEnabled
    { get; set; }

    /// <summary>
    /// Gets the achievements.
    /// </summary>
    /// <value>The achievements.</value>
    public MultiplayerAchievement[] achievements
    { get; set; }

    /// <summary>
    /// Initializes default multiplayer player values
    /// </summary>
    public void SetDefaultValues()
    {
        this.Id = "not_set";
        this.AutoSingInEnabled = true;
        this.Ranking = 1000;
        this.BestRanking = 1000;
        this.Distance = 0f;
        this.Games = 0;
        this.Wins = 0;
            
        InitAchievements();
    }

    /// <summary>
    /// Method inicializes achievements array with all available multiplayer achievements
    /// </summary>
    private void InitAchievements()
    {
        // Indices 0 to 2 are distance achievements and 3 to 5 are win achievements;
        // InitialCheckAchievements counts 3 of each kind.
        achievements = new MultiplayerAchievement[6];

        this.achievements[0] = new MultiplayerAchievement("YOUR_RUN_50_ACHIEVEMENT_ID", 50);
        this.achievements[1] = new MultiplayerAchievement("YOUR_RUN_200_ACHIEVEMENT_ID", 200);
        this.achievements[2] = new MultiplayerAchievement("YOUR_RUN_400_ACHIEVEMENT_ID", 400);

        this.achievements[3] = new MultiplayerAchievement("YOUR_WIN_3_ACHIEVEMENT_ID", 3, true);
        this.achievements[4] = new MultiplayerAchievement("YOUR_WIN_10_ACHIEVEMENT_ID", 10, true);
        this.achievements[5] = new MultiplayerAchievement("YOUR_WIN_20_ACHIEVEMENT_ID", 20, true);
    }

    /// <summary>
    /// Method initialize ID.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void SetID(string id)
    {
        this.Id = id;
    }

    /// <summary>
    /// Method sets maximum value between value and bestRanking member to BestRating.
    /// </summary>
    /// <param name="value"></param>
    public void UpdateBestRating(int value)
    {
        this.BestRanking = Mathf.Max(value, this.BestRanking);
    }

    /// <summary>
    /// Method should be called when match has ended to correctly calculate player ranking.
    /// </summary>
    /// <param name="win">Information if match has been won by local player.</param>
    /// <param name="enemyRanking">Represents rival rank.</param>
    public void ApplyMatchResults(bool win, int enemyRanking)
    {
        //count the game; if win we set Rate and Wins, else we just set Rate
        this.Games++;
        if (win)
        {
            this.Ranking = CalculateResults(true, this.Ranking, enemyRanking);
            this.Wins++;
            CheckWinAchievements();
        }
        else
        {
            this.Ranking = CalculateResults(false, this.Ranking, enemyRanking);
        }
        // Clamps the ranking at minRanking after the result is applied.
        this.Ranking = Mathf.Max(MultiplayerPlayerData.minRanking, this.Ranking);

        //set best rating if necessary
        this.BestRanking = Mathf.Max(this.BestRanking, this.Ranking);

        this.Save();
    }

    /// <summary>
    /// Method shoud be called to save all player related data.
    /// </summary>
    public void Save()
    {
		SerializationExtensions.SaveToPlayerPrefs<MultiplayerPlayerData>(this, "MutliplayerPlayerData");
    }

    /// <summary>
    /// Checks the win achievements and increment all not reporterd to Google play services.
    /// </summary>
    private void CheckWinAchievements()
    {
        if (!winAchievementsFinished)
        {
            // Saved data may lack the array, so it is rebuilt on demand.
            if (this.achievements == null)
            {
                InitAchievements();
            }
            foreach (MultiplayerAchievement item in this.achievements)
            {
                if (item.winAchievement && !item.finished)
                {
                    // Adds a step first; it stays pending until the report succeeds.
                    item.notReportedSteps++;
                    MultiplayerController.Instance.IncrementAchievement(item);
                }
            }
        }
    }

    /// <summary>
    /// Reports the achievement process to multiplayer player data
    /// </summary>
    /// <param name="multiplayerAchievement">Multiplayer achievement.</param>
    public void ReportAchievementSuccess(MultiplayerAchievement multiplayerAchievement)
    {
        if(this.achievements == null)
        {
            InitAchievements();
        }

        foreach(MultiplayerAchievement item in this.achievements)
        {
            if(multiplayerAchievement.id == item.id && !item.finished)
            {
                // Uses the pending count from the passed object. This only works when it is the
                // same instance as the stored item.
                item.ReportSuccess(multiplayerAchievement.notReportedSteps);
                break;
            }
        }

        this.Save();
    }

    /// <summary>
    /// Calcuate match result taking in account ranking difference before match.
    /// </summary>
    /// <returns>The result ranking.</returns>
    /// <param name="win">If set to <c>true</c> local player won match.</param>
    /// <param name="ranking">Ranking before match.</param>
    /// <param name="enemyRanking">Enemy ranking.</param>
    public static int CalculateResults(bool win, int ranking, int enemyRanking)
    {
        float propability;
        int rateChange;

        if (win)
        {
            //calculate propability of winning
            propability = 1f / (1f + Mathf.Pow(10, (enemyRanking - ranking) / 400f));
            //calculate ranking change
            rateChange = (int)(MultiplayerPlayerData.maxRankingChange * (1f - propability));
            //change ranking taking win bonus in account
            ranking = ranking + rateChange + MultiplayerPlayerData.winBonusRanking;
        }
        else
        {
            //calculate propability of winning
            propability = 1f / (1f + Mathf.Pow(10, (ranking - enemyRanking) / 400f));
            //calculate ranking change
            rateChange = (int)(MultiplayerPlayerData.maxRankingChange * (1f - propability));
            //change ranking taking loose penality in account
            ranking = ranking - rateChange - MultiplayerPlayerData.looseBonusRanking;
        }
        //limit ranking change to 0 from bottom
        ranking = Mathf.Max(MultiplayerPlayerData.minRanking, ranking);

        return ranking;
    }

    /// <summary>
    /// Initials the check achievements. Called when local player authenticated. Synchronize local player state with google play services.
    /// </summary>
    public void InitialCheckAchievements()
    {
        int runAchievementsCnt = 0, winAchievementsCnt = 0;

        if (this.achievements == null)
        {
            InitAchievements();
        }

        // Counts finished achievements of each kind and re-sends any pending steps left over from
        // earlier sessions.
        foreach (MultiplayerAchievement item in this.achievements)
        {
            if (item.finished)
            {
                if (item.winAchievement)
                {
                    winAchievementsCnt++;
                }
                else
                {
                    runAchievementsCnt++;
                }
            }
            else if (item.notReportedSteps > 0)
            {
                //some achievements have not been reported to google services. Report their progress 
                MultiplayerController.Instance.IncrementAchievement(item);
            }
        }

        if (winAchievementsCnt >= 3)
        {
            this.winAchievementsFinished = true;
        }

        if (runAchievementsCnt >= 3)
        {
            this.runAchievementsFinished = true;
        }

        this.Save();
    }

    /// <summary>
    ///Method adds travelled distance
    /// </summary>
    /// <param name="distance">Distance that local player has collected in single run.</param>
    public void AddDistance(float distance)
    {
        this.Distance += distance;

        // Receives the distance of this run only, not the running total.
        this.CheckRunAchievement(distance);
    }

    /// <summary>
    /// Method check if any run achievement has been completed. If so it reports progress to google play service.
    /// </summary>
    /// <param name="distance">Current travelled distance.</param>
    private void CheckRunAchievement(float distance)
    {
        if (!runAchievementsFinished)
        {
            this.UnreportedDistance += distance;

            // Every distance above 200 adds 2 steps. Only one 200 block is used per call, so a
            // single 650 run adds 2 steps and leaves 450 unreported.
            if (this.UnreportedDistance > 200f)
            {
                this.UnreportedDistance -= 200f;
                if (this.achievements == null)
                {
                    InitAchievements();
                }

                foreach (MultiplayerAchievement item in this.achievements)
                {
                    if (!item.winAchievement && !item.finished)
                    {
                        item.notReportedSteps += 2;
                        MultiplayerController.Instance.IncrementAchievement(item);
                    }
                }

                this.Save();
            }
        }
    }
}
