/*
 * Holds an editor-assigned array of GameObjects and has no behaviour of its own.
 */
using UnityEngine;

public class EndlessLevelsPatterns : MonoBehaviour 
{
    public GameObject[] patternsArray;
}
