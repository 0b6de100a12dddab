/*
 * Tutorial variant of the platformer character that works on the inherited movement state.
 * MoveTutorial applies one call's input to speed, crouch, jumps and attack. Start moves every
 * sprite in the character's hierarchy onto the "UI" sorting layer. The trigger handler spawns
 * pooled particle effects on that layer.
 */
using UnityEngine;

public class TutorialCharacterPlatformController : PlatformerCharacter2D
{
    public GameObject BonesFx;
    public GameObject BloodFx;

    public void MoveTutorial(float newMove, bool crouch, bool jump, bool attack, bool down, bool isTutorial = false)
    {
        // Resets the jump impulse to 6.5 on every call, replacing whatever the base class holds.
        jumpForce = 6.5f;
        if (!isKnocked)
        {
            // Crouching scales the speed by crouchSpeed. In tutorial mode the result is used
            // directly, with no smoothing and no swamp factor.
            newMove = (crouch) ? newMove * crouchSpeed : newMove;
            if (!isTutorial)
            {
                move = (isSwamp) ? newMove * swampFactor : Mathf.SmoothDamp(move, newMove, ref moveVelocity, moveSmoothTime);
            }
            else
            {
                move = newMove;
            }
            // A down input while grounded fires the down trigger and cancels the crouch for this
            // call.
            if (down && grounded)
            {
                setDownTrigger(true);
                crouch = false;
            }
            isCrouch = crouch;
            anim.SetBool("Crouch", crouch);
        }
        else if (isHitSlow)
        {
            // When knocked, only the hit-slow state changes move, easing it toward 0.4. Otherwise
            // move keeps its last value.
            move = Mathf.SmoothDamp(move, 0.4f, ref moveVelocity, moveSmoothTime);
        }
        anim.SetFloat("Speed", Mathf.Abs(move));

        velVector = rigBody.velocity;
        // Replaces only the horizontal velocity, so gravity and jump impulses on y are kept.
        velVector.x = move * maxSpeed;
        rigBody.velocity = velVector;

        if (grounded && jump && !oneWayPlatform && !isKnocked && jumpReset)
        {
            // Clearing jumpReset blocks another ground jump until the resetJump coroutine, started
            // with 0.11 s, is handled.
            jumpReset = false;
            DoubleJumpFx.Play();
            StartCoroutine(resetJump(0.11f));
            anim.SetTrigger("Jump");
            anim.SetBool("Ground", false);
            if (isSwamp)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
            }
        }

        // Allows one extra impulse while airborne. The flag clears as soon as the character is
        // grounded again.
        if (doubleJumpEnabled)
        {
            if (!grounded && jump && !doubleJump && !isKnocked)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
                doubleJump = true;
                DoubleJumpFx.Play();
                gameMangerScript.PlayDinoSound(DinoRunner.SoundNames.DinoJump);
            }
            if (grounded)
            {
                doubleJump = false;
            }
        }

        if (attack && !isKnocked)
        {
            anim.SetTrigger("Attack");
        }
    }

    void Start()
    {
        // Stops by name any "AutoRoar" coroutine that was started on this behaviour by its string
        // name.
        StopCoroutine("AutoRoar");
        SetUILayerNameRecursive(gameObject, "UI");
    }

    /// <summary>
    /// Walks the hierarchy depth first, and sets the sorting layer only on objects that carry a
    /// SpriteRenderer.
    /// </summary>
    private void SetUILayerNameRecursive(GameObject tmpObject, string layerName)
    {
        SpriteRenderer testRend = tmpObject.GetComponent<SpriteRenderer>();
        if (tmpObject.GetComponent<Renderer>() != null && testRend != null)
            tmpObject.GetComponent<Renderer>().sortingLayerName = layerName;

        foreach (Transform child in tmpObject.transform)
        {
            SetUILayerNameRecursive(child.gameObject, layerName);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A bone tunnel produces bones and blood at its own position, with z set to 0. The sorting
        // component is added to the bones effect and to its first child, while the blood effect
        // must already carry one. The tunnel object is then hidden.
        if (other.CompareTag("BoneTunnel"))
        {
            var effect = ObjectPoolExtensions.Spawn(BonesFx, new Vector3(other.transform.position.x, other.transform.position.y, 0));
            effect.transform.gameObject.AddComponent<ParticleSystemSortingLayerScript>();
            effect.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
            effect.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
            effect.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();

            effect.transform.GetChild(0).gameObject.AddComponent<ParticleSystemSortingLayerScript>();
            effect.transform.GetChild(0).gameObject.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
            effect.transform.GetChild(0).gameObject.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
            effect.transform.GetChild(0).gameObject.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();
            var effect2 = ObjectPoolExtensions.Spawn(BloodFx, new Vector3(other.transform.position.x, other.transform.position.y, 0));
            effect2.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
            effect2.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
            effect2.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();
            other.gameObject.SetActive(false);
        }
        // A ptero produces only blood and stays active.
        if (other.CompareTag("Ptero"))
        {
            var effect2 = ObjectPoolExtensions.Spawn(BloodFx, new Vector3(other.transform.position.x, other.transform.position.y, 0));
            effect2.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
            effect2.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
            effect2.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();
        }
    }

    public void landEffect()
    {
    }
}
