using UnityEngine;

/// <summary>
/// The eggs of the slot machine: they roll while a draw runs, stop on the player's tap and give way
/// to the prize at the end.
/// </summary>
public class lotteryController : MonoBehaviour
{
	Animator anim;

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	/// <summary>
	/// No draw to run: the eggs stand still behind the buy panel.
	/// </summary>
	public void stopAnimation()
	{
		anim.speed = 0f;
	}

	/// <summary>
	/// The tap stops the roll; the pterodactyl's attack then ends the draw.
	/// </summary>
	public void stopLottery()
	{
		stopAnimation();
	}

	/// <summary>
	/// The prize takes the eggs' place.
	/// </summary>
	public void endLottery()
	{
		gameObject.SetActive(false);
	}
}
