/*
 * Defines a ScriptableObject asset, created from the Data/GameSettings menu, that groups
 * editor-assigned references: UI icons, audio clips and mixer, bubble and creature view prefabs,
 * particle prefabs, and per-creature icon and merge-effect tables. The creature tables are
 * serialized lists of id/asset pairs. Their Init methods copy these pairs into private
 * dictionaries, and GetIcon and GetFX look up by id through those dictionaries. Init must
 * therefore run before any lookup, because the dictionaries are only created there.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Clicker
{
    [CreateAssetMenu(fileName = "GameSettings", menuName = "Data/GameSettings")]
    public class GameSettings : ScriptableObject
    {
        public UIIcons Icons;
        public AudioSettings Audio;
        public ColorsSettings Colors;

        public BubbleView bubblePrefab;
        public CreatureView creaturePrefab;

        public ParticleSystem bubbleOpenParticlePrefab;
        public ParticleSystem mergeParticlePrefab;

        public CreaturesIcons creaturesIcons;
        public CreaturesFXs creaturesFxs;
    }

	[System.Serializable]
	public class CreaturesFXs
	{
		public System.Collections.Generic.List<CreatureMergeEX> fxs;
		System.Collections.Generic.Dictionary<int, ParticleSystem> fxsDic;

		/// <summary>
		/// Builds the id-to-effect lookup and pools each effect. It must be called once before
		/// GetFX, which reads the dictionary without a null check.
		/// </summary>
		public void Init()
		{
			fxsDic = new System.Collections.Generic.Dictionary<int, ParticleSystem>();

			foreach (var fx in fxs)
			{
				// Dictionary.Add throws if two entries in fxs share an id, so ids in the list must
				// be unique.
				fxsDic.Add(fx.id, fx.fx);

				// Each effect's GameObject is passed to Core.CreatePool with a count of 3.
				Core.CreatePool(fx.fx.gameObject, 3);
			}
		}

		public ParticleSystem GetFX(int id)
		{
			// Returns null for an id with no entry, so callers must handle a missing effect.
			if (fxsDic.ContainsKey(id))
				return fxsDic[id];
			else
				return null;
		}
	}

	[System.Serializable]
	public class CreatureMergeEX
	{
		public int id;
		public ParticleSystem fx;
	}

    [System.Serializable]
    public class CreaturesIcons
    {
        public System.Collections.Generic.List<CreatureIcon> icons;
        System.Collections.Generic.Dictionary<int, Sprite> iconsDic;

        /// <summary>
        /// Builds the id-to-sprite lookup that GetIcon reads. Duplicate ids make Add throw, and
        /// GetIcon fails if this has not run.
        /// </summary>
        public void Init()
        {
            iconsDic = new System.Collections.Generic.Dictionary<int, Sprite>();

            foreach (var icon in icons)
            {
                iconsDic.Add(icon.id, icon.icon);
            }
        }

        public Sprite GetIcon(int id)
        {
            if (iconsDic.ContainsKey(id))
                return iconsDic[id];
            else
                return null;
        }
    }

    [System.Serializable]
    public class CreatureIcon
    {
        public int id;
        public Sprite icon;
    }

    [System.Serializable]
    public class ColorsSettings
    {

    }

    [System.Serializable]
    public class UIIcons
    {
        public Sprite SoftMoneySmall;
        public Sprite SoftMoneyBig;
        public Sprite HardMoneySmall;
        public Sprite HardMoneyBig;
        public Sprite CreatureBoxIcon;
        public Sprite QuestionMark;


        public ChestRewardIcon[] ChestRewardIcons;

        /// <summary>
        /// Возвращает необходимую иконку по типу награды сундука
        /// </summary>
        public Sprite GetChestRewardIcon(RewardType t)
        {
            // Scans linearly and returns the first icon whose type matches. If no entry matches,
            // the result is null.
            foreach (var icon in ChestRewardIcons)
            {
                if (icon.type == t)
                    return icon.icon;
            }

            return null;
        }
    }

    [System.Serializable]
    public class ChestRewardIcon
    {
        public RewardType type;
        public Sprite icon;
    }


    [System.Serializable]
    public class AudioSettings
    {
        public AudioMixer audioMixer;
        public AudioClip[] LobbyClips;
        public AudioClip[] Clicks;
        public AudioClip[] PopupShow;
        public AudioClip[] PopupHide;
        public AudioClip BubbleOpen;
        public AudioClip Merge;
        public AudioClip Upgrade;

        public AudioClip NewEpoch;
        public AudioClip NewCreature;
        public AudioClip CreatureClick;
        public AudioClip PassiveCoin;
        public AudioClip UIToMap;
        public AudioClip CrystalOpen;
        public AudioClip CreaturePurchase;
	}
}
