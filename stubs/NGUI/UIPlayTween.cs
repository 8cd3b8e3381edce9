// Stand-in for NGUI's UIPlayTween: the base of components that play a target's tweens.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
}
