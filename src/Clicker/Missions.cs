/*
 * Holds the mission definitions and an id-keyed lookup that Init fills from the serialized array.
 * GetMission indexes that dictionary directly, so Init must run first, and an unknown id throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Clicker
{
	/// <summary>
	/// Все миссии
	/// </summary>
	[Serializable]
	public class MissionsData
	{
		public MissionData[] missions;

		private Dictionary<int, MissionData> missionsDic;

		public void Init()
		{
			missionsDic = new Dictionary<int, MissionData>();

			foreach (var mission in missions)
			{
				// Add throws on duplicate mission ids.
				missionsDic.Add(mission.id, mission);
			}
		}
		
		public MissionData GetMission(int id)
		{
			return missionsDic[id];
		}
	}


	/// <summary>
	/// Данные о миссии
	/// </summary>
	[Serializable]
	public class MissionData
	{
		/// <summary>
		/// Id    
		/// </summary>
		public int id;

		public int durationSeconds;

		public string missionName;

		public Reward[] rewards;


		Sprite sprite { get; set; }

		public Sprite MissionSprite 
		{
			get 
			{
				// The sprite is loaded from Resources on first access and cached. Nothing here
				// assigns another sprite, so every mission gets the default icon.
				if (sprite == null)
				{
					sprite = Resources.Load<Sprite>("MissionIcons/default");
				}

				return sprite;
			}
		}


	}
}
