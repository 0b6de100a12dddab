/*
 * Shows the owned count for one item type in the left-side list, writing the integer
 * MultiplierText into the Counter text at Start, on update and after each buy.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RowLeftViewItems : MonoBehaviour
{
    private CaveManager caveManager;
    Text MultiplierObject;
	public int MultiplierText;
	public int rowIndex;

    void Awake()
    {
        caveManager = Camera.main.GetComponent<CaveManager>();
        GameObject canvasObject = transform.Find("CanvasText").gameObject;
        MultiplierObject = canvasObject.transform.Find("Counter").gameObject.GetComponent<Text>();
        GameObject itemsObject = transform.Find("ItemsObject").gameObject;
    }

    void Start()
    {

        MultiplierObject.text = ""+MultiplierText;
    }
	
    public void update()
    {
        MultiplierObject.text = ""+MultiplierText;
    }

    /// <summary>
    /// Adds the bought amount to the count and refreshes the text at once.
    /// </summary>
    public void buyItem(int size)
    {
        MultiplierText += size;
        MultiplierObject.text = ""+MultiplierText;
    }
}
