/*
 * A chest reward with an integer id and a weight, which GetWeight exposes through IWeighted.
 */
using System;

namespace Clicker
{
	[Serializable]
	public class ChestItem : Reward, IWeighted
	{
		public int id;
		public int weight;

		public int GetWeight()
		{
			return weight;
		}

		public int ReverseWeight { get; set; }
	}
}
