/*
 * Shows one reward popup for each entry of a reward dictionary, one every two seconds. ShowInfo
 * instantiates the reward prefab from Resources, sets its count and maps the id string to a
 * RewardInfo.RewardType, whose setter picks the sprite. Each popup then fades and destroys itself.
 * SerialCodes starts this coroutine with the rewards it has granted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RewardCodeInfo : MonoBehaviour
{

    static Dictionary<string, int> defaultRewards = new Dictionary<string, int>()
    {                   
            { "pl.torvotor.dino.meat", 1000 },
            { "pl.torvotor.dino.doublejump", 3600 },
            { "pl.torvotor.dino.toughskin", 1800 },
            { "pl.torvotor.dino.slowmontion", 3600*24*7 },
            { "pl.torvotor.dino.indestructibility", 1 },
            { "pl.torvotor.dino.superpower", 5 },
            { "pl.torvotor.dino.extralife", 3 },
            { "pl.torvotor.dino.suprisepack", 1 },
            { "pl.torvotor.dino.additionallives", 1 },
            { "pl.torvotor.dino.meatmagnet", 3600 },                       
            { "pl.torvotor.dino.scorebooster", 3600 },
            { "pl.torvotor.dino.extrapower", 3600*24 }
    };
    public IEnumerator ShowInfo(Dictionary<string,int> rewards)
    {
        foreach (var entry in rewards)
        {
            char[] charsToTrim = { '"' };
            // Resources.Load must find a prefab named reward with a RewardInfo component. Its
            // Awake runs during Instantiate, so the setters below find their child components.
            RewardInfo r = Instantiate(Resources.Load<RewardInfo>("reward")) as RewardInfo;
            // Count is set before the type; both setters update the popup at once.
            r.RewardCount = entry.Value;
            // Double quotes are trimmed from the key first, so an id wrapped in quotes still
            // matches its case.
            switch (entry.Key.ToString().Trim(charsToTrim))
            {
                case "pl.torvotor.dino.meat":
                    r.TypeReward = RewardInfo.RewardType.MEAT;
                    break;
                case "pl.torvotor.dino.doublejump":
        		    r.TypeReward = RewardInfo.RewardType.DOUBLE_JUMP;
                    break;
                case "pl.torvotor.dino.toughskin":
                    r.TypeReward = RewardInfo.RewardType.TOUGH_SKIN;
                    break;
                case "pl.torvotor.dino.slowmontion":
                    r.TypeReward = RewardInfo.RewardType.SLOW_MOTION;
                    break;
                case "pl.torvotor.dino.indestructibility":
                    r.TypeReward = RewardInfo.RewardType.INDESTRUCTIBILITY;
                    break;
                case "pl.torvotor.dino.superpower":
                    r.TypeReward = RewardInfo.RewardType.SUPER_POWER;
                    break;
                case "pl.torvotor.dino.extralife":
                    r.TypeReward = RewardInfo.RewardType.EXTRA_LIFE;
                    break;
                case "pl.torvotor.dino.suprisepack":
                    r.TypeReward = RewardInfo.RewardType.SUPRISEPACK;
                    break;
                case "pl.torvotor.dino.additionallives":
                    r.TypeReward = RewardInfo.RewardType.ADDITIONAL_LIVES;
                    break;
                case "pl.torvotor.dino.meatmagnet":
                    r.TypeReward = RewardInfo.RewardType.MEAT_MAGNET;
                    break;
                case "pl.torvotor.dino.scorebooster":
                    r.TypeReward = RewardInfo.RewardType.SCORE_BOOSTER;
                    break;
                case "pl.torvotor.dino.extrapower":
                    r.TypeReward = RewardInfo.RewardType.EXTRA_POWER;
                    break;
                case "pl.torvotor.dino.fearlesskiller":
                    r.TypeReward = RewardInfo.RewardType.FEARLESS_KILLER;
                    break;
                case "pl.torvotor.dino.unbeatablesprinter":
                    r.TypeReward = RewardInfo.RewardType.UNBEATABLE_SPRINTER;
                    break;
                case "pl.torvotor.dino.disableads":
                    r.TypeReward = RewardInfo.RewardType.DISABLE_ADS;
                    break;
                // An unknown id never calls the type setter, so the popup keeps the prefab's
                // sprite and shows only the count.
                default:
                    break;
            }
            // Two seconds between popups; each RewardInfo holds for 1 s and fades for about 1 s,
            // so each one is gone as the next appears.
            yield return new WaitForSeconds(2);
        }
        yield return null;
    }
}
