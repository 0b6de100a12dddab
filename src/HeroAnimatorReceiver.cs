/*
 * Forwards animation events from the character's Animator to the PlatformerMultipleCharacter2D
 * found in the scene, turning step, roar and land events into sounds and attack frames into
 * setIsAttack calls.
 */
using UnityEngine;

/// <summary>
/// This class add to Animator object in Character and invoke methods in Character object by animation event  
/// </summary>
public class HeroAnimatorReceiver : MonoBehaviour
{

    private PlatformerMultipleCharacter2D controller;

    private void Awake()
    {
        // On ghost copies the controller stays null, so every handler below does nothing there.
        if (GetComponent<GhostObject>())
            controller = null;
        else
            controller = FindObjectOfType<PlatformerMultipleCharacter2D>();
    }
    public void AnimatorStepSound()
    {
        if (controller)
            controller.AnimatorStepSound();
    }

    public void AnimatorStepSwampSound()
    {
        if (controller)
            controller.AnimatorStepSwampSound();
    }

    public void AnimatorRoarSound()
    {
        if (controller)
            controller.AnimatorRoarSound();
    }

    public void landEffect()
    {
        // The controller only acts as a guard here; the land sound goes through the game manager.
        if (controller)
            GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.DinoLand);
    }

    public void setIsAttack(int value)
    {
        if (controller)
            controller.setIsAttack(value);
    }

}
