// Stand-in for the minimap package's MapCanvasController: a plain stand-in holding the transform
// that the minimap centres on.
using UnityEngine;

public class MapCanvasController : MonoBehaviour
{
	public Transform playerTransform;
}
