/*
 * Plays music and sound effects through SoundWorld and keeps the mute flag and three volume levels
 * in PlayerPrefs. The constructor loads saved settings, pushes the mute state and subscribes to
 * scene changes. Play sends types in a fixed music set to the music channel and all others to
 * effects. Music volume is master times music volume and effect volume is master times effect
 * volume, each clamped to 0..1. Every setter writes PlayerPrefs at once. Sound is a plain
 * serializable record pairing a source type, sound type and clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using View;

namespace Model
{
    [Serializable]
    public class Sound
    {
        public SourceType SourceType;
        public SoundType SoundType;
        public AudioClip AudioClip;
    }

    public sealed class SoundService : ISoundService
    {
        /// <summary>
        /// Keys under which the four settings persist; renaming one makes earlier saved values fall
        /// back to defaults.
        /// </summary>
        private const string SOUND_ENABLED_PREF_KEY = "sound_enabled";
        private const string MASTER_VOLUME_PREF_KEY = "master_volume";
        private const string MUSIC_VOLUME_PREF_KEY = "music_volume";
        private const string EFFECT_VOLUME_PREF_KEY = "effect_volume";
        /// <summary>
        /// Used both as initial property values and as PlayerPrefs fallbacks when a key has never
        /// been saved.
        /// </summary>
        private const float DEFAULT_MASTER_VOLUME = 0.4f;
        private const float DEFAULT_MUSIC_VOLUME = 0.4f;
        private const float DEFAULT_EFFECT_VOLUME = 0.4f;
        public float MasterVolume { get; private set; } = DEFAULT_MASTER_VOLUME;
        public float MusicVolume { get; private set; } = DEFAULT_MUSIC_VOLUME;
        public float EffectVolume { get; private set; } = DEFAULT_EFFECT_VOLUME;

        /// <summary>
        /// At 1 both multipliers leave the computed volumes unchanged; each scales only its own
        /// channel.
        /// </summary>
        private const float MUSIC_VOLUME_MULTIPLIER = 1f;
        private const float SFX_VOLUME_MULTIPLIER = 1f;

        private readonly SoundWorld _soundWorld;
        /// <summary>
        /// Sound types that Play routes to the music channel and remembers for restarts.
        /// </summary>
        private readonly HashSet<SoundType> _bgmTypes;

        /// <summary>
        /// Remembered even while muted, so music can resume after sound is enabled again or a
        /// volume changes. StopLoop forgets it.
        /// </summary>
        private SoundType? _lastMusic;
        public bool IsSoundEnabled { get; private set; } = true;

        [Inject]
        public SoundService(SoundWorld soundWorld)
        {
            _soundWorld = soundWorld;
            _bgmTypes = new HashSet<SoundType>
            {
                SoundType.MainMenuBackgroundMusic,
                SoundType.DayBackgroundMusic,
                SoundType.NightBackgroundMusic,
                SoundType.DayBackgroundFightMusic,
                SoundType.NightBackgroundFightMusic,
                SoundType.DayWinBackgroundMusic,
                SoundType.NightWinBackgroundMusic,
                SoundType.DefeatBackgroundMusic,
                SoundType.NeutralWinBackgroundMusic
            };
            // Order matters: LoadSettings must set IsSoundEnabled before Apply sends the mute
            // state, or a saved mute would not reach the sound world.
            LoadSettings();
            Apply();
            // The mute state is pushed to the sound world again on every scene change.
            SceneManager.activeSceneChanged += OnActiveSceneChanged;
        }

        public void ToggleSound()
        {
            SetEnabled(!IsSoundEnabled);
        }

        public void SetEnabled(bool enabled)
        {
            // A repeated call with the same state does nothing, so there is no PlayerPrefs write
            // and no music restart.
            if (IsSoundEnabled == enabled)
                return;

            IsSoundEnabled = enabled;
            PlayerPrefs.SetInt(SOUND_ENABLED_PREF_KEY, enabled ? 1 : 0);
            PlayerPrefs.Save();
            Apply();
            // Enabling replays the remembered track; when disabling, this returns at once and the
            // mute sent by Apply silences output.
            RestartMusicIfNeeded();
        }

        public void ChangeMasterVolume(float volume)
        {
            // Input is clamped, so 1.5 is stored as 1. The remembered music is played again
            // because music volume is only passed when PlayMusic is called.
            MasterVolume = Mathf.Clamp01(volume);
            PlayerPrefs.SetFloat(MASTER_VOLUME_PREF_KEY, MasterVolume);
            PlayerPrefs.Save();
            Apply();
            RestartMusicIfNeeded();
        }

        public void ChangeMusicVolume(float volume)
        {
            MusicVolume = Mathf.Clamp01(volume);
            PlayerPrefs.SetFloat(MUSIC_VOLUME_PREF_KEY, MusicVolume);
            PlayerPrefs.Save();
            RestartMusicIfNeeded();
        }

        /// <summary>
        /// Only later effects use the new value, since effect volume is computed when each effect
        /// starts and nothing already playing is adjusted here.
        /// </summary>
        public void ChangeEffectVolume(float volume)
        {
            EffectVolume = Mathf.Clamp01(volume);
            PlayerPrefs.SetFloat(EFFECT_VOLUME_PREF_KEY, EffectVolume);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Music is remembered even while muted so it can resume, but effects requested while muted
        /// are dropped and never replayed. The volumeMultiplier applies to this call only, because
        /// restarts use 1, and pitch reaches effects only.
        /// </summary>
        public void Play(SoundType type, float volumeMultiplier = 1f, float pitch = 1f)
        {
            if (_bgmTypes.Contains(type))
            {
                _lastMusic = type;
                if (!IsSoundEnabled)
                    return;

                _soundWorld.PlayMusic(type, GetMusicVolume(volumeMultiplier));
            }
            else
            {
                if (!IsSoundEnabled)
                    return;

                _soundWorld.PlaySfx(type, GetSfxVolume(volumeMultiplier), pitch);
            }
        }
        /// <summary>
        /// Treats any type as music, including types outside the music set, and remembers it for
        /// restarts.
        /// </summary>
        public void PlayLoop(SoundType type)
        {
            _lastMusic = type;

            if (!IsSoundEnabled)
                return;

            _soundWorld.PlayMusic(type, GetMusicVolume(1f));
        }
        /// <summary>
        /// Stops music even while muted and forgets the track, so later unmuting or volume changes
        /// stay silent.
        /// </summary>
        public void StopLoop()
        {
            _lastMusic = null;
            _soundWorld.StopMusic();
        }

        private float GetMusicVolume(float volumeMultiplier)
        {
            // With the defaults, 1 × 0.4 × 0.4 × 1 = 0.16; a multiplier of 10 gives 1.6, which is
            // clamped to 1.
            return Mathf.Clamp01(volumeMultiplier * MasterVolume * MusicVolume * MUSIC_VOLUME_MULTIPLIER);
        }

        private float GetSfxVolume(float volumeMultiplier)
        {
            return Mathf.Clamp01(volumeMultiplier * MasterVolume * EffectVolume * SFX_VOLUME_MULTIPLIER);
        }

        private void LoadSettings()
        {
            // Any stored value other than 1 reads as disabled, and a missing key reads as enabled.
            IsSoundEnabled = PlayerPrefs.GetInt(SOUND_ENABLED_PREF_KEY, 1) == 1;
            MasterVolume = PlayerPrefs.GetFloat(MASTER_VOLUME_PREF_KEY, DEFAULT_MASTER_VOLUME);
            MusicVolume = PlayerPrefs.GetFloat(MUSIC_VOLUME_PREF_KEY, DEFAULT_MUSIC_VOLUME);
            EffectVolume = PlayerPrefs.GetFloat(EFFECT_VOLUME_PREF_KEY, DEFAULT_EFFECT_VOLUME);

            // Stored floats are clamped after reading, so an out-of-range value in PlayerPrefs
            // cannot push volume outside 0..1.
            MasterVolume = Mathf.Clamp01(MasterVolume);
            MusicVolume = Mathf.Clamp01(MusicVolume);
            EffectVolume = Mathf.Clamp01(EffectVolume);
        }

        private void Apply()
        {
            // Only the mute flag goes to the sound world here; volumes travel with each play call
            // instead.
            _soundWorld.SetMasterMute(!IsSoundEnabled);
        }

        /// <summary>
        /// Requires sound to be enabled and a track to be remembered; it then calls PlayMusic again
        /// with multiplier 1 rather than adjusting a playing source.
        /// </summary>
        private void RestartMusicIfNeeded()
        {
            if (!IsSoundEnabled)
                return;

            if (!_lastMusic.HasValue)
                return;

            _soundWorld.PlayMusic(_lastMusic.Value, GetMusicVolume(1f));
        }

        private void OnActiveSceneChanged(Scene oldScene, Scene newScene)
        {
            Apply();
        }
    }
}
