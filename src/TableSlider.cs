/*
 * Scrolls the achievements table vertically by finger drag with momentum, plays a bounce when it
 * is dragged past either end, and treats short taps as clicks on the prize under the finger. While
 * a touch is held, UpdateList records the table's per-frame vertical movement as SpeedY; after
 * release it glides the table by SpeedY with 0.975 damping. Finger supplies the drag state and
 * world position; Input touches are used only to detect taps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TableSlider : MonoBehaviour
{
	/// <summary>
	/// A static flag read once and cleared by Awake; both branches show the table.
	/// </summary>
	public static bool isMainMenu;
	public AchievementsTableGenerator achievements;
	public TableAnimator achievementsAnimator;
	private Vector2 slideStartPosition;
	private Vector2 slideEndedPosition;
	private Animator bouncer;
	private float SpeedY;
	private float lastY;
	private float tapTimer;
	private Vector2 startPos;
	private Collider2D[] colliders;

	private void Awake()
	{
		this.bouncer = base.GetComponent<Animator>();
		if (!TableSlider.isMainMenu)
		{
			this.achievementsAnimator.active = true;
		}
		else
		{
			this.achievementsAnimator.active = true;
			TableSlider.isMainMenu = false;
		}
		this.SpeedY = this.lastY = 0f;
	}

	/// <summary>
	/// Raises the Animator's up or down flag for 0.2 s, then lowers it.
	/// </summary>
	private IEnumerator useBouncer(BOUNCER state)
	{
		if (state == BOUNCER.UP)
		{
			this.bouncer.SetBool("up", true);
			yield return new WaitForSeconds(0.2f);
			this.bouncer.SetBool("up", false);
			yield break;
		}
		else if (state == BOUNCER.DOWN)
		{
			this.bouncer.SetBool("down", true);
			yield return new WaitForSeconds(0.2f);
			this.bouncer.SetBool("down", false);
			yield break;
		}
	}
	
	/// <summary>
	/// Speed is the change in y since the last call: from 1.2 to 1.5 gives SpeedY 0.3, which the
	/// glide adds each frame after release.
	/// </summary>
	private void CalculateSpeed(float posY)
	{
		float num = posY;
		this.SpeedY = num - this.lastY;
		this.lastY = num;
	}
	
	private void Update()
	{
		this.UpdateList();
	}
	
	private void UpdateList()
	{
		if (this.achievements.enabled)
		{
			AchievementsTableGenerator table = this.achievements;
			if (table.firstRow != null)
			{
				if ((Input.touchCount > 0 || Finger.state != Finger.State.ENDED))
				{
					this.CalculateSpeed(table.transform.position.y);
				}
				else
				{
					// Once the last row is above 0 or the first below 0, momentum is dropped so
					// the glide stops at the end.
					if ((table.lastRow.transform.position.y > 0f || table.firstRow.transform.position.y < 0f))
					{
						this.SpeedY = 0f;
					}
					table.transform.position = new Vector2(table.transform.position.x, table.transform.position.y + this.SpeedY);
					// Damping shrinks the speed each frame, e.g. 0.3 becomes 0.2925, then about
					// 0.2852.
					this.SpeedY = this.SpeedY * 0.975f;
				}
				// Drags count only while the finger's x lies between -4 and 4 world units.
				if (Finger.realPosition.x > -4f)
				{
					if (Finger.realPosition.x < 4f)
					{
						switch (Finger.state)
						{
							case Finger.State.BEGAN:
							{
								this.slideStartPosition = Finger.realPosition;
								break;
							}
							case Finger.State.MOVED:
							{
								this.slideEndedPosition = Finger.realPosition;
								// Pulling further past an end plays the bounce instead of moving;
								// otherwise the table follows the finger's y change and the start
								// point resets, so each frame moves only by that frame's delta.
								if ((table.lastRow.transform.position.y > 0f && this.slideEndedPosition.y > this.slideStartPosition.y))
								{
									base.StartCoroutine(this.useBouncer(BOUNCER.UP));
								}
								else if ((table.firstRow.transform.position.y < 0f && this.slideEndedPosition.y < this.slideStartPosition.y))
								{
									base.StartCoroutine(this.useBouncer(BOUNCER.DOWN));
								}
								else
								{
									table.transform.position = new Vector2(table.transform.position.x, table.transform.position.y + this.slideEndedPosition.y - this.slideStartPosition.y);
									this.slideStartPosition = Finger.realPosition;
								}
								break;
							}
							// A stationary finger is handled exactly like a moving one.
							case Finger.State.STATIONARY:
							{
								this.slideEndedPosition = Finger.realPosition;
								if ((table.lastRow.transform.position.y > 0f && this.slideEndedPosition.y > this.slideStartPosition.y))
								{
									base.StartCoroutine(this.useBouncer(BOUNCER.UP));
								}
								else if ((table.firstRow.transform.position.y < 0f && this.slideEndedPosition.y < this.slideStartPosition.y))
								{
									base.StartCoroutine(this.useBouncer(BOUNCER.DOWN));
								}
								else
								{
									table.transform.position = new Vector2(table.transform.position.x, table.transform.position.y + this.slideEndedPosition.y - this.slideStartPosition.y);
									this.slideStartPosition = Finger.realPosition;
								}
								break;
							}
						}
					}
				}
				for (int i = 0; i < Input.touchCount; i++)
				{
					if (Input.GetTouch(i).phase == TouchPhase.Began)
					{
						this.tapTimer = 0f;
						this.startPos = Input.GetTouch(i).position;
					}
					// A touch counts as a tap when it ends within 1 screen pixel of where it
					// began.
					if (Input.GetTouch(i).phase == TouchPhase.Ended && this.tapTimer < 2f)
					{
						if (Vector2.Distance(this.startPos, Input.GetTouch(i).position) < 1f)
						{
							// Each Collider2D in the scene is compared with the one at the
							// finger's point, and the match gets GetPrizeClick on its GetPrize
							// component.
							this.colliders = UnityEngine.Object.FindObjectsOfType<Collider2D>();
							for (int j = 0; j < this.colliders.Length; j++)
							{
								if (this.colliders[j] == Physics2D.OverlapPoint(new Vector2(Finger.realPosition.x, Finger.realPosition.y)))
								{
									this.colliders[j].gameObject.GetComponent<GetPrize>().GetPrizeClick();
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Selects which Animator flag useBouncer raises.
	/// </summary>
	private enum BOUNCER
	{
		UP,
		DOWN
	}
}
