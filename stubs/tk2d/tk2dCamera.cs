// Stand-in for 2D Toolkit's tk2dCamera: marks the camera that draws the sprites (no renderer here).
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
}
