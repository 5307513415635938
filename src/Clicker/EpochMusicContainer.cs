/*
 * Serializable pairing of an epoch id with its audio clip.
 */
using UnityEngine;
using Clicker;

namespace Clicker
{
	[System.Serializable]
	public class EpochMusicContainer
	{
		public int epochId;
		public AudioClip clip;
	}
}
