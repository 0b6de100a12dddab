/*
 * Holds one award's kind, count and probability weight; the weight is stored twice so
 * setProbaility can add to one copy while getProb still returns the value passed to the
 * constructor.
 */
using UnityEngine;

public class Award
{
	private AwardKind kind;
	private int number;
	private int _probability;
	private int probability;

	public Award(AwardKind kind, int number, int probability)
	{
		this.kind = kind;
		this.number = number;
		this.probability = probability;
		this._probability = probability;
	}

	public AwardKind getKind()
	{
		return this.kind;
	}

	public int getProbability()
	{
		return this._probability;
	}

	public int getNumber()
	{
		return this.number;
	}

	public override string ToString()
	{
		return string.Concat(new object[] { "Kind: ", this.kind, " number: ", this.number, " prob: ", this._probability });
	}
	
	/// <summary>
	/// Adds to the adjusted weight that getProbability returns; with the default argument of 0
	/// nothing changes.
	/// </summary>
	public void setProbaility(int probability=0)
	{
		this._probability += probability;
	}
	
	public int getProb()
	{
		return this.probability;
	}
}
