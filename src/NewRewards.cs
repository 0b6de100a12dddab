/*
 * Shows the daily reward button and grants meat for apps installed through AppInstaller. Start
 * first sets the button from the saved hero state. It then claims every app already in
 * InstalledApps and subscribes to OnAppInstall, so later installs take the same AppInstalled path;
 * OnDestroy removes that handler. Each claim adds meat, saves the hero and spawns a pooled popup.
 * StagesMode moves the attached ScreenRelativePosition between screen edges.
 */
using UnityEngine;
using Torvotor.Api.Installer;

public class NewRewards : MonoBehaviour
{
    public GameObject DailyReward;

    private ScreenRelativePosition screenRelativePosition;
    private bool modeStages;

    public void Awake()
    {
        // Cached for StagesMode, which changes its margin and edge.
        screenRelativePosition = GetComponent<ScreenRelativePosition>();
    }

    void Start()
    {
        OnStart();
        InitAppInstallReward();
    }

    void OnDestroy()
    {
        AppInstaller.Instance.OnAppInstall -= AppInstalled;
    }

    public void DownloadPackage(AppInfo appInfo)
    {
        AppInstaller.Instance.InstallApp(appInfo);
    }

    public void OnStart()
    {
        DailyReward.SetActive(GameManagerScript.Instance.heroGameState.DailyRewardAvaiable());
    }

    void InitAppInstallReward()
    {
        CheckInstalledApp();
        AppInstaller.Instance.OnAppInstall += AppInstalled;
    }

    void AppInstalled(AppInfo appInfo)
    {
        // The claim goes to the installer first, then RewardCount meat is added and saved, so the
        // saved state holds the reward before the popup appears.
        AppInstaller.Instance.ClaimReward(appInfo);

        GameManagerScript.Instance.heroGameState.AddSlotMeats(appInfo.RewardCount);
		GameManagerScript.Instance.SaveHero();

        // The popup comes from the object pool; RewardMeatInfo recycles it after its fade.
        GameObject entry = ObjectPool.findPrefabByName("RewardMeatInfo").Spawn();
        entry.GetComponent<RewardMeatInfo>().SetPrizeNo(appInfo.RewardCount);
    }

    void CheckInstalledApp()
    {
        foreach (var installedApp in AppInstaller.Instance.InstalledApps)
        {
            AppInstalled(installedApp);
        }
    }

    /// <summary>
    /// Receives the login reward, hides the button and spawns the crystal popup showing a count of
    /// 1.
    /// </summary>
    public void DailyRewardClick()
    {
        GameManagerScript.Instance.heroGameState.ReceiveLoginReward();
        DailyReward.SetActive(false);
        GameObject entry = ObjectPool.findPrefabByName("RewardCrystalInfo").Spawn();
        entry.GetComponent<RewardMeatInfo>().SetPrizeNo(1);
    }

    public void StagesMode(bool active)
    {
        // Only a change of mode moves the panel; modeStages starts false, so a first call with
        // false keeps the component's own layout.
        if (active != modeStages)
        {
            modeStages = active;

            if (active)
            {
                screenRelativePosition.horizontalMargin = 2.5f;
                screenRelativePosition.verticalEdge = ScreenRelativePosition.VerticalEdge.RIGHT;
            }
            else
            {
                screenRelativePosition.horizontalMargin = 4.5f;
                screenRelativePosition.verticalEdge = ScreenRelativePosition.VerticalEdge.LEFT;
            }
        }
    }
}
