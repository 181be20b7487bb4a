/*
 * Groups two chair items, set in the Inspector, as one pack.
 */
using UnityEngine;

public class UICustomPackChair : MonoBehaviour
{
	public UICustomItem Chair1;
	public UICustomItem Chair2;
}
