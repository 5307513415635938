/*
 * Plays a music clip per epoch. Awake indexes the inspector list by epochId, and SetEpoch swaps
 * the AudioSource clip and restarts it; an unlisted id throws.
 */
using System.Collections.Generic;
using UnityEngine;
using Clicker;

namespace Clicker
{
	public class EpochsMusic : MonoBehaviour 
	{
		[SerializeField]
		List<EpochMusicContainer> epochsMusic;
		[SerializeField]
		private AudioSource source;
		Dictionary<int,EpochMusicContainer> dic;

		private void Awake()
		{
			dic = new Dictionary<int, EpochMusicContainer>();
			foreach(var container in epochsMusic)
				dic.Add(container.epochId, container);
		}

		public void SetEpoch(int id)
		{
			source.clip = dic[id].clip;
			source.Play();
		}

	}
}
