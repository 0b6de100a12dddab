// Stand-in for the Google Play Games plugin (GooglePlayGames.OurUtils.PlayGamesHelperObject): the
// stand-in answers on the game thread already, so the action runs at once.
using System;

namespace GooglePlayGames.OurUtils
{
    public class PlayGamesHelperObject
    {
        public static void RunOnGameThread(Action action)
        {
            action();
        }
    }
}
