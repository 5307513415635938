using System;

namespace Clicker
{
	[Serializable]
	public class GameplayData
	{
		/// <summary>
		/// На какое расстояние начинает происходить покупка существ
		/// </summary>
		public int creaturePurchaseDistance;

		/// <summary>
		/// Сколько раз можно приобрести существ за рекламу
		/// </summary>
		public int adsCreaturePurchasesPerSession;

		/// <summary>
		/// Сколько секунд заблокированы улучшения бустеров
		/// </summary>
		public int boostersCreatureLock;

		/// <summary>
		/// Сколько секунд заблокированы улучшения карты
		/// </summary>
		public int mapCreatureLock;

		/// <summary>
		/// Сколько секунд должен длиться Х2
		/// </summary>
		public int incomeX2Seconds;

		/// <summary>
		/// Сколько секунд должен длиться Х4
		/// </summary>
		public int incomeX4Seconds;
	}
}
