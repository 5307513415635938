using System;
using System.Collections.Generic;

namespace Clicker
{
	/// <summary>
	/// Массив случайных наград в сундуке
	/// </summary>
	[Serializable]
	public class ChestData
	{
		public List<ChestItem> rewards;

		public void Init()
		{
			
		}

		/// <summary>
		/// Возвращает предмет по id
		/// </summary>
		public ChestItem Get(int id)
		{
			foreach (var r in rewards)
			{
				if (r.id == id)
					return r;
			}

			return null;
		}

		/// <summary>
		/// Получение обратно пропорционально случайной награды сундука
		/// </summary>
		public ChestItem GetRandomReverse()
		{
			return WeightedRandomization.ChooseReverse(rewards);
		}

		ChestItem lastItem { get; set; }

		/// <summary>
		/// Получение пропорционально случайной награды сундука
		/// </summary>
		public ChestItem GetRandom()
		{
			var random = WeightedRandomization.Choose(rewards);

			for(int i = 0; random == lastItem && i < 5; i++)
			{
				random = WeightedRandomization.Choose(rewards);
			}

			lastItem = random;

			return random;
		}

		/// <summary>
		/// Возвращает все предметы данного типа
		/// </summary>
		public List<ChestItem> GetItemsByType(RewardType type)
		{
			var items = new List<ChestItem>();
			foreach (var r in rewards)
			{
				if (r.type == type)
					items.Add(r);
			}

			return items;
		}
	}
}
