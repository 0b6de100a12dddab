namespace Torvotor.Api.Installer
{
    /// <summary>
    /// A partner app that pays meat for being installed.
    /// </summary>
    public class AppInfo
    {
        /// <summary>
        /// The app's store id (package name).
        /// </summary>
        public string Id { get; private set; }

        public int RewardCount { get; private set; }

        public AppInfo(string id, int rewardCount)
        {
            Id = id;
            RewardCount = rewardCount;
        }
    }
}
