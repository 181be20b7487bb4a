/*
 * Holds references to four ornament objects: large and small, horizontal and vertical.
 */
using UnityEngine;

public class OrnamentBoard : MonoBehaviour 
{
	public GameObject bigH;
	public GameObject bigV;
	public GameObject smallH;
	public GameObject smallV;
}
