/*
 * A plain data holder for a tank name, a level stored as a string, and a special flag.
 */
using UnityEngine;

public class TankInfor
{
	public string Tank;
	public string Level;
	public bool IsSpecial;
}
