using System;
using Model;
using UnityEngine;
using Xunit;
using static Game.Tests.TestData;

namespace Game.Tests
{
    /// <summary>PlayerPrefs live in a file, so each test starts and ends with the saved sound keys at their defaults.</summary>
    public sealed class SoundRulesTests : IDisposable
    {
        private AudioSource _music, _sfx;

        public SoundRulesTests() => ResetPrefs();

        public void Dispose() => ResetPrefs();

        private static void ResetPrefs()
        {
            Host.Reset();
            PlayerPrefs.SetInt("sound_enabled", 1);
            PlayerPrefs.SetFloat("master_volume", 0.4f);
            PlayerPrefs.SetFloat("music_volume", 0.4f);
            PlayerPrefs.SetFloat("effect_volume", 0.4f);
            PlayerPrefs.Save();
        }

        /// <summary>A new run: the scene is rebuilt and the saved settings are read again.</summary>
        private SoundService NewRun()
        {
            Host.Reset();
            return new SoundService(SoundWorld(out _music, out _sfx, SoundType.DayBackgroundMusic, SoundType.Eat));
        }

        [Fact]
        public void Mute_MutesMusicAndEffects_AndIsSavedForTheNextRun()
        {
            NewRun().SetEnabled(false);
            Assert.True(_music.mute && _sfx.mute);

            var sound = NewRun();
            Assert.False(sound.IsSoundEnabled);
            Assert.True(_music.mute && _sfx.mute);

            sound.ToggleSound();
            Assert.False(_music.mute || _sfx.mute);
        }

        [Fact]
        public void WhileMuted_NothingPlays_ButTheLastMusicStartsWhenSoundComesBack()
        {
            var sound = NewRun();
            sound.SetEnabled(false);

            sound.Play(SoundType.DayBackgroundMusic);
            sound.Play(SoundType.Eat, 1f, 1.5f);
            Assert.False(_music.isPlaying);
            Assert.Equal(1f, _sfx.pitch);

            sound.SetEnabled(true);

            Assert.True(_music.isPlaying);
            Assert.Equal("DayBackgroundMusic", _music.clip.name);
            Assert.Equal(0.16f, _music.volume, 4);
        }

        [Fact]
        public void Volumes_AreKeptInZeroToOne_WhenChangedOrLoaded_AndPlayingMusicFollowsAtOnce_UntilStopped()
        {
            var sound = NewRun();
            sound.PlayLoop(SoundType.DayBackgroundMusic);

            sound.ChangeMasterVolume(3f);
            Assert.Equal(1f, sound.MasterVolume);
            Assert.Equal(0.4f, _music.volume, 4);
            sound.ChangeMusicVolume(-1f);
            Assert.Equal(0f, _music.volume);
            sound.StopLoop();
            sound.ChangeMasterVolume(1f);
            Assert.False(_music.isPlaying);

            PlayerPrefs.SetFloat("effect_volume", 7f);
            PlayerPrefs.Save();
            sound = NewRun();

            Assert.Equal((1f, 0f, 1f), (sound.MasterVolume, sound.MusicVolume, sound.EffectVolume));
        }
    }
}
