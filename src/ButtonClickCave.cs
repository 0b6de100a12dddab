/*
 * Makes a sprite with a 2D collider act as a button, polling touch or mouse input each frame.
 * While pressed over its own collider it shows OnSprite and shrinks; otherwise it restores the
 * original sprite and scale. A touch reports the click as soon as it begins on the button, a mouse
 * only on release over it, and the click is passed to GUICave as this GameObject.
 */
using UnityEngine;

public class ButtonClickCave : MonoBehaviour
{
	private float lastTouch;
	
	public bool scaleDown = true;

	public Sprite OnSprite;
	private Sprite offSprite;
	private SpriteRenderer renderer_;

	private GUICave guiCave;

	private Vector2 startPosition;
	
	private bool onSpriteActive;

	private Vector3 initialScale;

	// Use this for initialization
	void Start ()
	{
		// Found by object name, so an object called GUICave with that component must exist when
		// Start runs.
		guiCave = GameObject.Find("GUICave").GetComponent<GUICave>();
		
		renderer_ = GetComponent<SpriteRenderer>();
		if (renderer_ && OnSprite)
		{
			onSpriteActive = true;
			offSprite = renderer_.sprite;
		}

		// Presses scale from this stored value, so (1,1,1) becomes (0.9,0.9,0.9) and release
		// returns exactly to (1,1,1) without compounding.
		initialScale = transform.localScale;
	}
		
	void Update ()
	{

	#region touchSupported

		if (Input.touchSupported)
		{
			
		#region touchCount = 1

			if (Input.touchCount == 1)
			{
				Touch touch = Input.GetTouch(0);
				Vector2 touchPoint = Camera.main.ScreenToWorldPoint(touch.position);

			#region TouchPhase.Began

				if (touch.phase == TouchPhase.Began)
				{
					// OverlapPoint returns one collider, so the press counts only when that one is
					// this object's own.
					if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPoint))
					{
						OnClick();
						
						if (onSpriteActive)//switch clip
						{
							renderer_.sprite = OnSprite;
						}

						if (scaleDown)
						{
							transform.localScale = initialScale * 0.9f;
						}
					}
				}
			#endregion

			#region TouchPhase.Ended

				else
				{
					if (onSpriteActive)//switch clip
					{
						renderer_.sprite = offSprite;
					}

					if (scaleDown)
					{
						transform.localScale = initialScale;
					}
				}	
			#endregion
			}

		#endregion touchCount = 1

		#region touchCount = 0

			else
			{
				if (onSpriteActive)//switch clip
				{
					renderer_.sprite = offSprite;
				}

				if (scaleDown)
				{
					transform.localScale = initialScale;
				}
			}

		#endregion touchCount = 0

		}

	#endregion touchSupported

	#region mouseSupported

		else if (Input.GetMouseButton(0))
		{
			Vector2 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					
			if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPoint))
			{
				if (onSpriteActive)//switch clip
				{
					renderer_.sprite = OnSprite;
				}

				if (scaleDown)
				{
					transform.localScale = initialScale * 0.9f;
				}
			}
			else
			{
				if (onSpriteActive)//switch clip
				{
					renderer_.sprite = offSprite;
				}

				if (scaleDown)
				{
					transform.localScale = initialScale;
				}
			}
		}

		else if (Input.GetMouseButtonUp(0))
		{
			// GetMouseButton is already false on the release frame, which lets this branch run.
			Vector2 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPoint))
			{
				OnClick();
			}
		}

		else
		{
			if (onSpriteActive)//switch clip
			{
				renderer_.sprite = offSprite;
			}

			if (scaleDown)
			{
				transform.localScale = initialScale;
			}
		}

	#endregion mouseSupported
	
	}

	
	void OnClick()
	{
		guiCave.ButtonClick(this.gameObject);
	}
}
