// Stand-in for the NGUI UI library: UIDraggablePanel, a panel scrolled by dragging (nothing called).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
}
