/*
 * Holds progress and three result flags; IsAnyReward reports whether any flag is set.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ScoreInfo {

    public int progress;
    public bool completed, perfect, bestScore;

    public bool IsAnyReward() {
        return completed || perfect || bestScore;
    }

}
