using UnityEngine;

/// <summary>
/// Draws a particle effect on the given sorting layer and order.
/// </summary>
public class ParticleSystemSortingLayerScript : MonoBehaviour
{
    public string LayerName;
    public int SortingOrder;

    public void UpdateSortingLayer()
    {
        Renderer particleRenderer = GetComponent<Renderer>();
        particleRenderer.sortingLayerName = LayerName;
        particleRenderer.sortingOrder = SortingOrder;
    }
}
