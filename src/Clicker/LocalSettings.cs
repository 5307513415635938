/*
 * Keeps four player preferences, the 60 FPS mode, language index, music and sound, cached in
 * memory and persisted to PlayerPrefs. Each setter writes the pref, updates the cache and raises
 * onSettingsChanged. The constructor reads the saved values with defaults and applies the frame
 * rate.
 */
using UnityEngine;

namespace Clicker
{
    public class LocalSettings
    {
        const string VALUE_FPS60 = "FPS60";
        const string VALUE_LANGUAGE = "LANGUAGE";
        const string VALUE_MUSIC = "MUSIC";
        const string VALUE_SOUND = "SOUND";

        public event OnSettingsChanged onSettingsChanged;

        bool _FPS60;
        int _Language;
        bool _Sound;
        bool _Music;

        public bool FPS60
        {
            get { return _FPS60; }
            set
            {
                PlayerPrefs.SetInt(VALUE_FPS60, value ? 1 : 0);
                _FPS60 = value;

                // Switching the mode immediately sets Unity's target frame rate, 60 when on and 30
                // when off.
                Application.targetFrameRate = value ? 60 : 30;
                // The null check covers the case where nobody has subscribed yet.
                if (onSettingsChanged != null)
                    onSettingsChanged();
            }
        }

        public int Language
        {
            get { return _Language; }
            set
            {
                PlayerPrefs.SetInt(VALUE_LANGUAGE, value);
                _Language = value;

                if (onSettingsChanged != null)
                    onSettingsChanged();
            }
        }

        public bool Sound
        {
            get { return _Sound; }
            set
            {
                PlayerPrefs.SetInt(VALUE_SOUND, value ? 1 : 0);
                _Sound = value;

                if (onSettingsChanged != null)
                    onSettingsChanged();
            }
        }

        public bool Music
        {
            get { return _Music; }
            set
            {
                PlayerPrefs.SetInt(VALUE_MUSIC, value ? 1 : 0);
                _Music = value;

                if (onSettingsChanged != null)
                    onSettingsChanged();
            }
        }

        /// <summary>
        /// When nothing is saved, 60 FPS, music and sound default to on and language to 0. Fields
        /// are set directly, so loading neither rewrites prefs nor raises the event.
        /// </summary>
        public LocalSettings()
        {
            _FPS60 = (PlayerPrefs.GetInt(VALUE_FPS60, 1) == 1);
            _Language = PlayerPrefs.GetInt(VALUE_LANGUAGE, 0);
            _Music = (PlayerPrefs.GetInt(VALUE_MUSIC, 1) == 1);
            _Sound = (PlayerPrefs.GetInt(VALUE_SOUND, 1) == 1);

            Application.targetFrameRate = FPS60 ? 60 : 30;
        }
    }
}
