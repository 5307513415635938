using System;

namespace Clicker
{
	/// <summary>
	/// Данные о in-game продукте
	/// </summary>
	[Serializable]
	public class InGameProduct
	{
		public Reward[] rewards;
		public string id;
		public Price price;
	}
}
