// Stands in for NGUI's UIWidgetContainer: the base of the controls and layouts.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
