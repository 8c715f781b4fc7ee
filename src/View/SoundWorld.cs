/*
 * Plays persistent game audio. Awake keeps the object across scene loads, stores the starting
 * volumes of the music and effects sources, and builds a SoundType-to-clip map from the config.
 * PlaySfx plays one-shots on the shared effects source. PlayMusic loops a clip on the music source
 * and only changes the volume when that clip is already playing. SetMasterMute mutes both sources.
 */
using System.Collections.Generic;
using Domain;
using Model;
using UnityEngine;
namespace View
{
    public class SoundWorld : MonoBehaviour
    {
        [Header("Config & Sources")]
        [SerializeField] private SoundConfig _config;
        [SerializeField] private AudioSource _music;
        [SerializeField] private AudioSource _sfx;
        private readonly Dictionary<SoundType, AudioClip> _map = new();
        private float _baseMusicVolume;
        private float _baseSfxVolume;
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            if (_music != null)
            {
                // The inspector volume becomes the base that PlayMusic scales.
                _baseMusicVolume = _music.volume;
            }

            if (_sfx != null)
            {
                _baseSfxVolume = _sfx.volume;
            }
            _map.Clear();
            // Without a config or binding list the map stays empty, and every play call returns
            // silently.
            if (_config?.Config == null) return;
            foreach (var binding in _config.Config)
            {
                // The first binding for a type wins. Later duplicates and bindings with null clips
                // are skipped.
                if (binding.AudioClip != null && !_map.ContainsKey(binding.SoundType))
                    _map.Add(binding.SoundType, binding.AudioClip);
            }
        }
        public void SetMasterMute(bool mute)
        {
            if(_music != null)
                _music.mute = mute;
            if(_sfx != null)
                _sfx.mute = mute;
        }
        public void PlaySfx(SoundType type, float volumeMultiplier = 1f, float pitch = 1f)
        {
            if (_sfx == null) return;
            if (!_map.TryGetValue(type, out var clip) || clip == null) return;
            // The effects source volume is reset to its base, and the per-call multiplier goes to
            // PlayOneShot clamped to 0..1. For example, 1.5 becomes 1.
            _sfx.volume = Mathf.Clamp01(_baseSfxVolume);
            // Pitch is set on the shared source and stays at that value after the call.
            _sfx.pitch = pitch;
            _sfx.PlayOneShot(clip, Mathf.Clamp01(volumeMultiplier));
        }
        public void PlayMusic(SoundType type, float volumeMultiplier = 1f)
        {
            if (_music == null) return;
            if (!_map.TryGetValue(type, out var clip) || clip == null) return;
            // With a base of 0.8, a multiplier of 0.5 gives 0.4, while 2 gives 1.6, which clamps
            // to 1.
            var finalVolume = Mathf.Clamp01(_baseMusicVolume * volumeMultiplier);
            // Asking for the clip already playing only adjusts the volume, so the track does not
            // restart from the beginning.
            if (_music.clip == clip && _music.isPlaying)
            {
                _music.volume = finalVolume;
                return;
            }
            _music.clip = clip;
            _music.volume = finalVolume;
            _music.loop = true;
            _music.Play();
        }
        public void StopMusic()
        {
            if (_music == null) return;
            _music.Stop();
            // Clearing the clip means the next PlayMusic call assigns and starts its clip again.
            _music.clip = null;
        }
    }
}
