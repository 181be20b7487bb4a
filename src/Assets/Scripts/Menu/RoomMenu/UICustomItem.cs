/*
 * Holds the data for one customizable room item: category, level, sprite, name, points, cost and
 * room manager id.
 */
using System;
using UnityEngine;

public class UICustomItem : MonoBehaviour
{
	public enum TYPE
	{
		INVALID,
		CHAIR,
		LAMP_STAND,
		LAMP_CELLING,
		TABLE,
		VASE,
		IMAGE,
		CARPET,
		SCULPTURE,
		CLOSET,
		CABINET,
	}
	public int Level;
	public TYPE Type;
	public Sprite Sprite;
	public string Name;
	public int Points;
	public int Cost;
	public int RoomManagerId;
}
