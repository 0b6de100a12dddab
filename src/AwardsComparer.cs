/*
 * Orders awards by ascending getProbability, the adjusted weight; a null sorts before any award
 * and two nulls compare equal.
 */
using System.Collections.Generic;
using UnityEngine;

public class AwardsComparer : IComparer<Award>
{
	public int Compare(Award x, Award y)
	{
		if (x == null)
		{
			if (y == null)
			{
				return 0;
			}
			return -1;
		}
		else
		{
			if (y == null)
			{
				return 1;
			}
			if (x.getProbability() < y.getProbability())
			{
				return -1;
			}
			if (x.getProbability() == y.getProbability())
			{
				return 0;
			}
			return 1;
		}
	}
}
