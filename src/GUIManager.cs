/*
 * Makes a sprite button that calls a method on another object by name. Setting state swaps the
 * sprite, and Awake does the same once at load. Each frame, a touch that begins on this object's
 * own collider invokes the public method named MethodToCall on the trigger object, unless the
 * state is DISABLE.
 */
using UnityEngine;
using System.Reflection;
using DinoRunner;

public class GUIManager : MonoBehaviour {

    public enum BUTTON_STATE
	{
        NORMAL = 0,
        HOVER = 1,
        ENABLE = 2,   
        DISABLE = 3,
        SELECTED = 4,
    }
    
	[HideInInspector]
	public string MethodToCall;
	public GameObject trigger;
	public Sprite defaultIcon;
    public Sprite hoverIcon;
    public Sprite enabledIcon;
	public Sprite disableIcon;

    /// <summary>
    /// Protected so subclasses can read the state without going through the setter, which would
    /// redraw the sprite.
    /// </summary>
    protected BUTTON_STATE _state = BUTTON_STATE.NORMAL;
	public BUTTON_STATE state
	{
        get 
		{
            return _state;
        }
        set 
		{
            // The setter always redraws the sprite, even when the value has not changed.
            _state = value;
            refresIcon();
        }
    }

    void Awake()
    {
        refresIcon();
    }

    public void refresIcon()
    {
        Sprite sprite;
		switch (_state)
		{
			case BUTTON_STATE.HOVER:
				sprite = hoverIcon;
				break;
			case BUTTON_STATE.ENABLE:
				sprite = enabledIcon;
				break;
			case BUTTON_STATE.DISABLE:
				sprite = disableIcon;
				break;
            case BUTTON_STATE.SELECTED:
				// SELECTED shows the same sprite as DISABLE.
				sprite = disableIcon;
				break;		
			default:
				sprite = defaultIcon;
				break;
        }

        // A state with no sprite assigned leaves the current sprite as it is.
        if (sprite != null)
        {
            if (gameObject.GetComponent<SpriteRenderer>() == null)
                gameObject.AddComponent<SpriteRenderer>();

            SpriteRenderer theRenderer = gameObject.GetComponent<Renderer>() as SpriteRenderer;
			theRenderer.sprite = sprite;
        }
    }

    void Update()
    {
        if (Finger.state == Finger.State.BEGAN)
        {   
            var endPos = Finger.realPosition;

			Vector2 ray = new Vector2(endPos.x, endPos.y);           
			// True only when the topmost collider at the touch point is this object's own; a touch
			// on empty space compares this collider with null.
			if (gameObject.GetComponent<Collider2D>() == Physics2D.OverlapPoint(ray))
			{
				callFunc();
            }
        }
    }

    protected void callFunc()
    {
		// Only DISABLE blocks the call, so SELECTED and the other states still invoke the method.
		if (state != BUTTON_STATE.DISABLE)
        {
            // Calls the public instance method with no arguments on the first MonoBehaviour of
            // trigger. If no such method exists, GetMethod returns null and the Invoke call
            // throws.
            trigger.GetComponent<MonoBehaviour>().GetType().GetMethod(MethodToCall, BindingFlags.Public | BindingFlags.Instance).Invoke(trigger.GetComponent<MonoBehaviour>(), new object[] { });
        }
    }
}
