/*
 * Probes for obstacles ahead of an actor using a short box cast in one fixed direction.
 */
using UnityEngine;

public class DrawRaycast : MonoBehaviour
{
	[Header("Direction")]
	public MoveDirection Direction, DirectionPredict;
	[Header("UI")]
	public bool Hit;
	public RaycastHit2D HitObj;
	public BasicPlayerMove Actor;
	public Vector2 BoxSize;
	float _distance = 0.04f;
	public RaycastHit2D[] raycastHit2DArray; 
	public GameObject hitObj;

	void Start()
	{

	}
	void FixedUpdate()
	{
		// The editor line turns red while Hit is set.
		Debug.DrawLine(transform.position, transform.position + GetDirectionVector(Direction) * _distance, (Hit == false) ? Color.blue : Color.red);
	}
	/// <summary>
	/// Works only when the actor faces this probe's Direction. Otherwise Hit and hitObj keep their
	/// previous values.
	/// </summary>
	public void CheckCollition()
	{
		if(Actor.CurrentDirection != Direction)
		{
			return;
		}
		Hit = false; 
		hitObj = null;
		// The box is cast only 0.04 units, so only obstacles right next to the actor count.
		raycastHit2DArray = Physics2D.BoxCastAll(transform.position, BoxSize, 0,GetDirectionVector(Direction), _distance);
		foreach(var hit in raycastHit2DArray)
		{
			// The first hit with a blocking tag wins. The Player is not in this list.
			if (hit.collider.tag == "Brick" || 
				hit.collider.tag == "Stone" ||
				 hit.collider.tag == "Border" || 
				 hit.collider.tag == "Water" ||
				 hit.collider.tag == "Enemy")
			{
				hitObj = hit.collider.gameObject;
				Hit = true;
				break;
			}
		}
	}
	Vector3 GetDirectionVector(MoveDirection direction)
	{
		switch (direction)
		{
			case MoveDirection.Right:
				return Vector3.right;
			case MoveDirection.Left:
				return Vector3.left;
			case MoveDirection.Down:
				return Vector3.down ;
			case MoveDirection.Up:
				return Vector3.up;
			// An unknown direction gives a zero vector, so the cast and the debug line have no
			// length.
			default:
				return Vector3.zero;

		}
	}
}
