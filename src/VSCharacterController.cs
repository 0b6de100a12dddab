using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A fighter of the VS scene, the hero or an enemy. Each action plays its animation state on the
/// fighter's animators and, actionTime seconds later, hands the fight back to GameVSController:
/// an opening hit to SecondAttack, a counter to NextRound, a death to ShowEndScreen and the hero's
/// power attack to VSPowerAttack.
/// </summary>
public class VSCharacterController : MonoBehaviour, IVSCharacter
{
    public float actionTime = 1f;

    private Animator[] animators;
    private GameVSController controller;

    void Start()
    {
        animators = GetComponentsInChildren<Animator>();
        controller = FindObjectOfType<GameVSController>();
    }

    /// <summary>
    /// The hero is the fighter the controller holds as its hero; any other is the enemy.
    /// </summary>
    private bool IsHero()
    {
        return controller.GetHeroController() == this;
    }

    private void Play(string state)
    {
        foreach (Animator animator in animators)
        {
            animator.Play(state);
        }
    }

    private IEnumerator AfterAction(Action callback)
    {
        yield return new WaitForSeconds(actionTime);
        callback();
    }

    public void PrepareToFight()
    {
        Play("FightPos");
    }

    public void Attack(bool isCritic, bool isFirstStrike)
    {
        Play(isCritic ? "CriticAttack" : "Attack");
        if (isFirstStrike)
        {
            bool isHero = IsHero();
            StartCoroutine(AfterAction(() => controller.SecondAttack(isHero)));
        }
        else
        {
            StartCoroutine(AfterAction(controller.NextRound));
        }
    }

    public void Death()
    {
        Play("Death");
        bool isEnemyDead = !IsHero();
        StartCoroutine(AfterAction(() => controller.ShowEndScreen(isEnemyDead)));
    }

    public void VSPowerAttack()
    {
        Play("VSPowerAttack");
        StartCoroutine(AfterAction(controller.VSPowerAttack));
    }

    public void SetAnimationSpeed(float speed)
    {
        foreach (Animator animator in animators)
        {
            animator.speed = speed;
        }
    }
}
