/*
 * Moves a grid-based player one block at a time and turns its sprite to face the direction asked
 * for. Start builds eight child probes, two on each side of the player. Move reads the probes that
 * face the requested direction and starts a tween only when neither of them reports a hit. The
 * `moving` flag blocks a new tween until the current one completes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class BasicPlayerMove : MonoBehaviour
{
    public Player Player;
    public float Speed;
    public MoveDirection CurrentDirection;
    public MoveDirection JoytickDirection;
    public bool IsMoving;
    public float CurrentMoveSpeed;
    public float CellSize;
    /// <summary>
    /// Gate for the tween. It is false while a DOMove is running and is set back to true in
    /// OnComplete, so calls to Move during that time start no second tween.
    /// </summary>
    public bool moving;

    /// <summary>
    /// Facing rotations in the order Up, Down, Right, Left. For example, Left uses index 3, which
    /// is (0,0,90).
    /// </summary>
    [NonSerialized] List<Vector3> _directAngles = new List<Vector3>()
        {new Vector3(0, 0, 0), new Vector3(0, 0, 180), new Vector3(0, 0, -90), new Vector3(0, 0, 90)};
    /// <summary>
    /// Defaults for the fields. Inspector-serialized values are applied after construction and
    /// replace these.
    /// </summary>
    public BasicPlayerMove()
    {
        Speed = 0.1f;
        CellSize = 0.36f;
        moving = true;
    }

    /// <summary>
    /// Must already hold a list before Start runs, because GenDrawRaycast adds the eight generated
    /// probes to it.
    /// </summary>
    public List<DrawRaycast> Raycasts;

    public virtual void Start()
    {
        GenDrawRaycast();
        Player = GetComponent<Player>();
    }

    public virtual void Update()
    {
        // Re-runs every probe's collision check each frame, apart from any call to Move.
        foreach (var raycast in Raycasts)
        {
            raycast.CheckCollition();
        }
    }

    public virtual bool Move(MoveDirection direction)
    {
        IsMoving = true;

        CurrentDirection = direction;
        // Refreshes the probes first, so the Hit values read below match the current positions.
        foreach (var raycast in Raycasts)
        {
            raycast.CheckCollition();
        }

        {
            if (Raycasts != null)
            {
                // Holds two entries because GenDrawRaycast makes exactly two probes per Direction,
                // one for each half of that side.
                var raycasts = new DrawRaycast[2];
                var len = 0;
                bool can = false;
                foreach (var raycast in Raycasts)
                {
                    if (raycast.Direction == direction)

                    {
                        raycasts[len] = raycast;
                        len++;
                        can = true;
                    }
                }

                if (can)
                {
                    // Either probe on that side blocks the move, so the player stops if any part
                    // of its edge touches something.
                    if (raycasts[0].Hit || raycasts[1].Hit) IsMoving = false;
                    else if (raycasts[0].Hit || raycasts[1] == null)
                    {
                        IsMoving = false;
                    }
                }
            }

            // IsMoving can be true while no tween starts, because a previous move is still
            // running. The method still returns true in that case.
            if (IsMoving && moving)
            {
                moving = false;
                // Moves one BlockSize along the direction over 0.1 s. For example, Right with a
                // BlockSize of 1 tweens from (2,3,0) to (3,3,0).
                transform.DOMove(transform.position + GetDirectionVector(direction) * ManagerController.Instance.BlockSize, 0.1f)
                    .SetEase(Ease.Linear).OnComplete(() => { moving = true; });
            }

            CurrentDirection = direction;

            // Facing is set even when the move is blocked, so pushing against a wall still turns
            // the sprite.
            if (CurrentDirection == MoveDirection.Left)
            {
               Player._ani.transform.eulerAngles = _directAngles[3];
            }
            else if (CurrentDirection == MoveDirection.Right)
            {
                Player._ani.transform.eulerAngles = _directAngles[2];
            }
            else if (CurrentDirection == MoveDirection.Up)
            {
                Player._ani.transform.eulerAngles = _directAngles[0];
            }
            else if (CurrentDirection == MoveDirection.Down)
            {
                Player._ani.transform.eulerAngles = _directAngles[1];

            }

            return IsMoving;
        }
    }

    /// <summary>
    /// Vector2 converts to a Vector3 with z = 0. Any unlisted direction gives zero, so the player
    /// does not move.
    /// </summary>
    protected Vector3 GetDirectionVector(MoveDirection direction)
    {
        switch (direction)
        {
            case MoveDirection.Up:
                return Vector2.up;
            case MoveDirection.Down:
                return Vector2.down;
            case MoveDirection.Left:
                return Vector2.left;
            case MoveDirection.Right:
                return Vector2.right;
        }

        return Vector2.zero;
    }

    private void GenDrawRaycast()
    {
        // Half of CellSize on each axis. With the default 0.36 this is 0.18, which is the distance
        // from the centre to an edge.
        var BoxSize = new Vector2(CellSize, CellSize) / 2;

        // Each probe sits on one edge, offset toward one corner. For example, Up/Right is at
        // (0.09, 0.18) with a box of (0.18, 0.001): a thin strip along the right half of the top
        // edge.
        GenDrawRaycast(new Vector2(BoxSize.x / 2, BoxSize.y), MoveDirection.Up, MoveDirection.Right,
            new Vector2(CellSize / 2, 0.001f));
        GenDrawRaycast(new Vector2(BoxSize.x, BoxSize.y / 2), MoveDirection.Right, MoveDirection.Up,
            new Vector2(0.001f, CellSize / 2));
        GenDrawRaycast(new Vector2(-BoxSize.x / 2, BoxSize.y), MoveDirection.Up, MoveDirection.Left,
            new Vector2(CellSize / 2, 0.001f));
        GenDrawRaycast(new Vector2(-BoxSize.x, BoxSize.y / 2), MoveDirection.Left, MoveDirection.Up,
            new Vector2(0.001f, CellSize / 2));
        GenDrawRaycast(new Vector2(BoxSize.x / 2, -BoxSize.y), MoveDirection.Down, MoveDirection.Right,
            new Vector2(CellSize / 2, 0.001f));
        GenDrawRaycast(new Vector2(BoxSize.x, -BoxSize.y / 2), MoveDirection.Right, MoveDirection.Down,
            new Vector2(0.001f, CellSize / 2));
        GenDrawRaycast(new Vector2(-BoxSize.x / 2, -BoxSize.y), MoveDirection.Down, MoveDirection.Left,
            new Vector2(CellSize / 2, 0.001f));
        GenDrawRaycast(new Vector2(-BoxSize.x, -BoxSize.y / 3), MoveDirection.Left, MoveDirection.Down,
            new Vector2(0.001f, CellSize / 2));
    }

    private void GenDrawRaycast(Vector2 position, MoveDirection direction, MoveDirection directionPredict, Vector2 box)
    {
        DrawRaycast i = new GameObject("Raycast" + direction + directionPredict).AddComponent<DrawRaycast>();
        i.transform.SetParent(transform);
        // A tiny scale factor that places the probe just outside the exact edge coordinate.
        i.transform.localPosition = position * 1.000001f;
        i.Direction = direction;
        i.DirectionPredict = directionPredict;
        i.Actor = this;
        Raycasts.Add(i);
        i.BoxSize = box;
    }
}
