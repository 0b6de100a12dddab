// Stand-in for the Typogenic text asset (TypogenicText): a text component that holds its text, size and
// colour (nothing is drawn).
using UnityEngine;

public class TypogenicText : MonoBehaviour
{
    public string Text = "";
    public float Size = 16f;
    public Color ColorTopLeft = Color.white;

    public void setColor(Color c)
    {
        ColorTopLeft = c;
    }

    public void Set(string text)
    {
        Text = text;
    }
}
