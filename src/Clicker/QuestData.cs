using System;

namespace Clicker
{
	/// <summary>
	/// Данные о квесте
	/// </summary>
	[Serializable]
	public class QuestData
	{
		/// <summary>
		/// Id    
		/// </summary>
		public int id;
		/// <summary>
		/// Тип квеста
		/// </summary>
		public QuestType questType;
		public int targetNumber;
		public Reward reward;


	}
}
