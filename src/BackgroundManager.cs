using UnityEngine;

/// <summary>
/// Scrolls the backdrop layers, its children, which ride with the camera. MoveAll gets the share of
/// a backdrop's width to scroll; the first child is the farthest and moves least.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
    public static BackgroundManager Instance { get; private set; }

    /// <summary>
    /// A layer is as wide as the view and repeats; a step of 1 would scroll it by this much.
    /// </summary>
    private const float layerWidth = 160f;

    void Awake()
    {
        Instance = this;
    }

    public void MoveAll(float step)
    {
        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform layer = transform.GetChild(i);
            // Layer i of n moves by (i + 1) / (n + 1) of the step, so even the nearest stays
            // slower than the ground.
            float x = layer.localPosition.x - step * layerWidth * (i + 1) / (count + 1);
            if (x <= -layerWidth)
            {
                x += layerWidth;
            }
            layer.localPosition = new Vector3(x, layer.localPosition.y, layer.localPosition.z);
        }
    }
}
