/*
 * Picks a new direction uniformly by casting an integer from 0 to 3.
 */
using UnityEngine;
using DG.Tweening;

public class Enemy1 : Enemy
{
	public override void ChangeDirect()
	{
		Direct = (MoveDirection)Random.Range(0, 4);
		base.ChangeDirect();
   }
}
