/*
 * Uses the same weighted turning as the other enemies, and resets its thresholds each time it is
 * enabled.
 */
using UnityEngine;
using DG.Tweening;

public class Enemy4 : Enemy
{
	
	void OnEnable()
	{
		
		PercentUp = 10;
		PercentRight = 35;
		PercentLeft = 60;
		PercentDown = 100;
	}
    public override void ChangeDirect()
    {
		// For example, a roll of 40 exceeds 35 but not 60, so the tank turns Left.
		var roll = Random.Range(0, 100);
		if (roll >= 0 && roll <= PercentUp)
		{
			Direct =	MoveDirection.Up;
		}
		else if (roll > PercentUp && roll <= PercentRight)
		{
			Direct =	MoveDirection.Right;
		}
		else if (roll > PercentRight && roll <= PercentLeft)
		{
			Direct =	MoveDirection.Left;
		}
		else if (roll > PercentLeft && roll <= PercentDown)
		{
			Direct =	MoveDirection.Down;
		}
		base.ChangeDirect();
    }
}
