/*
 * Runs the final cutscene screen. Start finds the skip button and moves each of the five slides
 * onto its matching marker under RelativePositionPoints. Update then watches for a new touch until
 * the skip is used once. A touch on the skip container plays the button's End animation and asks
 * the first Cutscene found in the scene to advance. Three public methods each play one fixed sound
 * effect through the game manager singleton.
 */
using DinoRunner;
using UnityEngine;

/// <summary>
/// Gerencia a ultima cutscene do jogo
/// </summary>
public class ComixFinal : MonoBehaviour
{
    GameObject nextButton;
    /// <summary>
    /// Cleared on the first accepted skip, so later touches are ignored and the Cutscene is not
    /// advanced twice.
    /// </summary>
    bool isNextButtonActive = true;
    
    void Start()
    {
        // Seta as referencias
        nextButton =  transform.Find("SkipBtnContainer/SkipButton").gameObject;

        // Posiciona os slides
        transform.Find("Slide1").transform.position = transform.Find("RelativePositionPoints/p1").transform.position;
        transform.Find("Slide2").transform.position = transform.Find("RelativePositionPoints/p2").transform.position;
        transform.Find("Slide3").transform.position = transform.Find("RelativePositionPoints/p3").transform.position;
        transform.Find("Slide4").transform.position = transform.Find("RelativePositionPoints/p4").transform.position;
        transform.Find("Slide5").transform.position = transform.Find("RelativePositionPoints/p5").transform.position;
    }
    void Update()
    {
        if (isNextButtonActive && Finger.state == Finger.State.BEGAN)
            checkTouch(Finger.realPosition);
    }
    

    void checkTouch(Vector3 pos)
    {
        Collider2D _collider = Physics2D.OverlapPoint(pos);
        // The collider must belong to the object named SkipBtnContainer, not to SkipButton itself;
        // a touch that hits no collider gives null and is ignored.
        if (_collider && _collider.transform.gameObject.name == "SkipBtnContainer")
        {
            isNextButtonActive = false;
            nextButton.GetComponent<Animator>().SetTrigger("End");

            //Chama a proxima cutscene
            Cutscene c = GameObject.FindObjectOfType<Cutscene>();
            // With no Cutscene in the scene, only the button's End animation plays.
            if (c != null)
                c.NextButtonClick();   
        }
    }

    public void AnimatorPlaySoundSlide()
    {
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.ClawSound_1);
    }
    public void AnimatorPlaySoundRoar()
    {
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.vsDinoDead);
    }
    public void AnimatorPlaySoundRoar2()
    {
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.DinoRoar);
    }
}
