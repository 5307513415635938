using UnityEngine;

namespace Clicker
{
    /// <summary>
    /// Plays the lobby theme and the UI sounds from GameSettings.Audio, obeying the Sound and Music
    /// settings; music sources of the scene (epoch music) are muted with the Music setting.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public enum UISoundType
        {
            BubbleOpen,
            CrystalOpen,
            CreaturePassiveClick,
            CreatureClick,
            CreatureMerge,
            CreaturePurchase,
            Upgrade,
            UIToMap,
            NewCreature,
            NewEpoch
        }

        private AudioSource musicSource;
        private AudioSource uiSource;

        public void Init()
        {
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.loop = true;
            uiSource = gameObject.AddComponent<AudioSource>();

            Core.LocalSettings.onSettingsChanged += applySettings;
            applySettings();
        }

        private void applySettings()
        {
            foreach (var source in FindObjectsOfType<AudioSource>())
            {
                source.mute = source == uiSource ? !Core.LocalSettings.Sound : !Core.LocalSettings.Music;
            }
        }

        public void PlayLobbyTheme()
        {
            applySettings();

            var clips = Core.GameSettings.Audio.LobbyClips;
            if (clips == null || clips.Length == 0)
                return;

            musicSource.clip = clips[Random.Range(0, clips.Length)];
            musicSource.Play();
        }

        public void PlayUI(UISoundType type)
        {
            if (!Core.LocalSettings.Sound)
                return;

            var clip = getClip(type);
            if (clip != null)
                uiSource.PlayOneShot(clip);
        }

        private AudioClip getClip(UISoundType type)
        {
            var audio = Core.GameSettings.Audio;
            switch (type)
            {
                case UISoundType.BubbleOpen: return audio.BubbleOpen;
                case UISoundType.CrystalOpen: return audio.CrystalOpen;
                case UISoundType.CreaturePassiveClick: return audio.PassiveCoin;
                case UISoundType.CreatureClick: return audio.CreatureClick;
                case UISoundType.CreatureMerge: return audio.Merge;
                case UISoundType.CreaturePurchase: return audio.CreaturePurchase;
                case UISoundType.Upgrade: return audio.Upgrade;
                case UISoundType.UIToMap: return audio.UIToMap;
                case UISoundType.NewCreature: return audio.NewCreature;
                case UISoundType.NewEpoch: return audio.NewEpoch;
            }
            return null;
        }
    }
}
