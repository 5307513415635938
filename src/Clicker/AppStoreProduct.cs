/*
 * Holds the data for one store purchase: the rewards it grants, its id, per-platform store ids and
 * a Unity IAP product type.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Clicker
{
	/// <summary>
	/// Данные для покупки
	/// </summary>
	[System.Serializable]
	public class AppStoreProduct
	{
		public Reward[] rewards;

		public string id;
		public string androidId;
		public string iosId;

		public ProductType productType;

		public string PlatformStoreId
		{
			get
			{
				// PlatformStoreId returns androidId, whatever the platform.
				return androidId;
			}
		}
	}
}
