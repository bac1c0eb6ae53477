// Stand-in for NGUI's UICamera: marks the camera that draws a UI; the host delivers clicks itself.
using UnityEngine;

public class UICamera : MonoBehaviour
{
}
