using System;
using System.Collections.Generic;
using UnityEngine;

namespace Torvotor.Api.Installer
{
    /// <summary>
    /// Sends the player to the store page of a partner app and pays its reward once. The game cannot
    /// see the packages on the device, so an app counts as installed once its store page is opened.
    /// </summary>
    public class AppInstaller
    {
        const string StoreUrl = "market://details?id=";
        const string ClaimedKey = "AppInstallerClaimed";

        static AppInstaller instance;

        public static AppInstaller Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AppInstaller();
                }
                return instance;
            }
        }

        public event Action<AppInfo> OnAppInstall;

        List<AppInfo> installedApps = new List<AppInfo>();

        /// <summary>
        /// Installed apps whose reward is not claimed yet; a copy, as claiming removes them.
        /// </summary>
        public IEnumerable<AppInfo> InstalledApps
        {
            get { return installedApps.ToArray(); }
        }

        /// <summary>
        /// An app whose reward was claimed before is not reported again.
        /// </summary>
        public void InstallApp(AppInfo appInfo)
        {
            Application.OpenURL(StoreUrl + appInfo.Id);
            if (!ClaimedApps().Contains(appInfo.Id) && !installedApps.Exists(a => a.Id == appInfo.Id))
            {
                installedApps.Add(appInfo);
                if (OnAppInstall != null)
                {
                    OnAppInstall(appInfo);
                }
            }
        }

        public void ClaimReward(AppInfo appInfo)
        {
            installedApps.Remove(appInfo);
            List<string> claimed = ClaimedApps();
            claimed.Add(appInfo.Id);
            claimed.SaveToPlayerPrefs(key: ClaimedKey);
        }

        List<string> ClaimedApps()
        {
            return SerializationExtensions.LoadFromPlayerPrefs<List<string>>(key: ClaimedKey) ?? new List<string>();
        }
    }
}
