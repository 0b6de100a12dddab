/*
 * Generic base for row tables. Subclasses override tableGenerator, and assingChild records the
 * first and last child rows so callers can read the table's bounds through firstRow and lastRow.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableGenerator<T> : MonoBehaviour
{
	public float zeroPosition = 3.5f;
	public float distance = 2.5f;
	protected GameObject _firstRow;
	protected GameObject _lastRow;
	public LoadingIndicator indicator;
	protected T app;
	
	public GameObject firstRow
	{
		get
		{
			return this._firstRow;
		}
	}

	public GameObject lastRow
	{
		get
		{
			return this._lastRow;
		}
	}
	
	protected virtual void tableGenerator()
	{
	}
	
	protected void assingChild()
	{
		switch (base.transform.childCount)
		{
			// With no children the previous row references are kept unchanged.
			case 0:
			{
				break;
			}
			case 1:
			{
				this._firstRow = base.transform.GetChild(0).gameObject;
				this._lastRow = this._firstRow;
				break;
			}
			default:
			{
				this._firstRow = base.transform.GetChild(0).gameObject;
				this._lastRow = base.transform.GetChild(base.transform.childCount - 1).gameObject;
				break;
			}
		}
	}
}
