/*
 * Static helpers for list lookup and reordering, world-space screen sizes from the camera, random
 * enum picks, rarity labels and short number text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public static class GameUtils
{
    public static bool CheckIfExist<T>(T tile, List<T> neighbors)
    {
        if (tile == null)
        {
            return false;
        }

        foreach (var n in neighbors)
        {
            if (n.Equals(tile))
            {
                return true;
            }
        }

        return false;
    }

	public static float GetHeightScreen()
	{
        return Screen.height;
	}

	#region GetScreenSizes

	public static float GetHeightScreen(Camera cam)
	{
		return cam.orthographicSize;
	}

	public static float GetDefaultWidthScreen()
	{
		return 5.625f;
	}

	/// <summary>
	/// Orthographic size is half the view height, so width is twice it times the aspect ratio: size
	/// 5 on a 1080x1920 screen gives 5.625.
	/// </summary>
	public static float GetWidthScreen(Camera cam)
	{
		var n = ((float)(cam.orthographicSize * 2.0 * Screen.width / Screen.height));
		Debug.Log("GetWidthScreen " + n);
		return n;
	}

	public static float GetWidthScreen(Camera cam, float offsetPercent)
	{
        var w = ((float)(cam.orthographicSize * 2.0 * Screen.width / Screen.height));
		// offsetPercent is a fraction, e.g. 0.1 gives 90% of the width.
		return w - w * offsetPercent;
	}

	#endregion

	public static int GetClosestIndexToValue(List<float> values, float value)
	{
		var list = values.Select(x => x);

		// OrderBy is stable, so among equally close values the earlier one wins and the loop
		// returns its first index; for [1, 4, 6] and 5 the result is 1. An empty list makes First
		// throw.
		float closest = list.OrderBy(x => Mathf.Abs(x - value)).First();
		for (int i = 0; i < values.Count; i++)
		{
			if(values[i] == closest)
			{
				return i;
			}
		}
		return 0;
	}

	public static void RemoveFromList<T>(List<T> list, List<T> listToRemove)
	{
		foreach(T t in listToRemove)
		{
			list.Remove(t);
		}
	}

	public static void MoveItemToLast<T>(List<T> list, T itemToMove)
	{
		
		// The item must be in the list, since IndexOf gives -1 otherwise and RemoveAt then throws;
		// only its first occurrence moves.
		int oldIndex = list.IndexOf(itemToMove);
		list.RemoveAt(oldIndex);
		list.Add(itemToMove);
	}

	public static float GetTimeEffect(Animator animator)
	{
		return animator.GetCurrentAnimatorStateInfo(0).length;
	}

	public static T RandomEnumValue<T>()
	{
		var v = Enum.GetValues(typeof(T));

		return (T)v.GetValue(UnityEngine.Random.Range(0, v.Length));

	}

	public static string GetNameByRarity(int rarity)
	{
		if (rarity == 1)
			return "COMMON";
		if (rarity == 2)
			return "UNCOMMON";
		if (rarity == 3)
			return "RARE";
		if (rarity == 4)
			return "EPIC";
		if (rarity == 5)
			return "LEGANDARY";

		return "";
	}

	  /// <summary>
	  /// Each comma just before the point divides by 1000, and subtracting half of the last shown
	  /// digit first makes the rounding act as truncation: 1999 becomes 1994, shown as 1.99K rather
	  /// than rounding up to 2K.
	  /// </summary>
	  public static string ParseNumber(int n)
    {
        if (n < 1000)
        {
            return string.Format("{0:0}", n);
        }
        else if (n < 10_000)
        {
            return string.Format("{0:#,.##}K", n - 5);
        }
        else if (n < 100_000)
        {
            return string.Format("{0:#,.#}K", n - 50);
        }
        else if (n < 1000_000)
        {
            return string.Format("{0:#,.}K", n - 500);
        }

        else if (n < 10_000_000)
        {
            return string.Format("{0:#,,.##}M", n - 5000);
        }
        else if (n < 100_000_000)
        {
            return string.Format("{0:#,,.#}M", n - 50000);
        }
        else if (n < 1000_000_000)
        {
            return string.Format("{0:#,,.}M", n - 500000);
        }

        else
        {
            return string.Format("{0:#,,,.##}B", n - 5000000);
        }
    }
}
