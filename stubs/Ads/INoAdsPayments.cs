// Stand-in for the ad service plugin (GleyPlugins.Torvotor.INoAdsPayments): what the game implements
// to sell the no-ads purchase.
using UnityEngine.Events;

namespace GleyPlugins.Torvotor
{
    public interface INoAdsPayments
    {
        void StartNoAdsPayment(UnityAction<bool> NoAdsBuyResult);
    }
}
