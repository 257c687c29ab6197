/*
 * Bomb is a booster that gathers the tiles in a fixed block around its cell and explodes through
 * an animation. GetMatchNeighbors sorts each tile found at the GetNeighborsPositions offsets into
 * tiles to clear or boosters to chain, and Explose defers ExploseNow through a coroutine.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bomb : Booster
{
	protected override void Start()
	{
		base.Start();
		// Switched off after the base setup so no animation plays until Explose turns it back on.
		_animator.enabled = false;
	}

	public override void GetMatchNeighbors(ICheckNeighbor checker, List<Tile> neighbors, List<Tile> otherNeighbors)
	{
		List<Vector2Int> neighborsPosition = GetNeighborsPositions();
		foreach (Vector2Int pos in neighborsPosition)
		{
			Tile neighbor = checker.GetNeighbor(pos);
			if (neighbor != null)
			{
				// Tiles already in either list are skipped first, so a tile reached twice is
				// collected once; boosters go to otherNeighbors for chaining, chests stay, the
				// rest are cleared.
				if(GameUtils.CheckIfExist(neighbor, neighbors))
				{
					// ignor
				}
				else if(GameUtils.CheckIfExist(neighbor, otherNeighbors))
				{
					// ignor
				}
				else if (neighbor is Booster)
				{
					Debug.Log("Bomb Hit Bomb");
					otherNeighbors.Add(neighbor);
				}
				else if(neighbor is Chest)
				{
					// ignor
				}
				else
				{
					neighbors.Add(neighbor);
				}
			}
			
		}
	}

	public override List<Vector2Int> GetNeighborsPositions()
	{
		// Ten cells spanning rows y-1 to y+2 in columns x-1 to x+1, minus (x, y) and (x, y+1).
		List<Vector2Int> neighborsPosition = new List<Vector2Int>();
		neighborsPosition.Add(new Vector2Int(Coordinate.x, Coordinate.y + 2));
		neighborsPosition.Add(new Vector2Int(Coordinate.x, Coordinate.y - 1));

		neighborsPosition.Add(new Vector2Int(Coordinate.x + 1, Coordinate.y));
		neighborsPosition.Add(new Vector2Int(Coordinate.x + 1, Coordinate.y - 1));
		neighborsPosition.Add(new Vector2Int(Coordinate.x + 1, Coordinate.y + 1));
		neighborsPosition.Add(new Vector2Int(Coordinate.x + 1, Coordinate.y + 2));

		neighborsPosition.Add(new Vector2Int(Coordinate.x - 1, Coordinate.y));
		neighborsPosition.Add(new Vector2Int(Coordinate.x - 1, Coordinate.y + 1));
		neighborsPosition.Add(new Vector2Int(Coordinate.x - 1, Coordinate.y - 1));
		neighborsPosition.Add(new Vector2Int(Coordinate.x - 1, Coordinate.y + 2));

		return neighborsPosition;
	}

	public override void NeighborIsExplose(Tile tileExplose)
	{
	}

	public override void Explose(ICheckNeighbor checker, Action onComplete = null)
	{
		if(IsExplosed)
		{
			return;
		}

		_animator.enabled = true;
		_animator.Play("Explose");

		Debug.Log("Explose Bomb" + _animator.GetCurrentAnimatorStateInfo(0).length);
		// Even with zero delay, ExploseNow runs on a later coroutine step, not inside this call.
		StartCoroutine(ExecuteAfterExplose(0f, onComplete));
	}

	IEnumerator ExecuteAfterExplose(float delay, Action onComplete = null)
	{
		yield return new WaitForSeconds(delay);

		ExploseNow(onComplete);
	}
}
