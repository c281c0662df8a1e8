/*
 * Keeps three audio volumes, master, music and effects, as relative values, applies each to an
 * AudioMixer parameter in decibels and stores it in player prefs. Initialize reads the stored
 * values, defaulting to 1.0, and applies them without saving; the property setters apply and save
 * immediately. RelativeToVolume converts to decibels, and the extension class maps each volume
 * type to its mixer property name and prefs key.
 */
using System;
using RALVALOR.Core.Models;
using RALVALOR.Core.Users;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace RALVALOR.Game.Settings
{
    public class AudioSettingsService : IAudioSettingsService, IInitializable
    {
        private readonly AudioMixer _audioMixer;
        private readonly IPlayerPrefsRepository _playerPrefsRepository;
        /// <summary>
        /// Cached relative values returned by the getters without reading the mixer; they are 0
        /// until Initialize runs.
        /// </summary>
        private float _masterVolume;
        private float _musicVolume;
        private float _sfxVolume;

        [Inject]
        public AudioSettingsService(AudioMixer audioMixer, IPlayerPrefsRepository playerPrefsRepository)
        {
            _audioMixer = audioMixer;
            _playerPrefsRepository = playerPrefsRepository;
        }

        public float MasterVolume
        {
            get => _masterVolume;
            // The cached and saved value is the raw input; only the mixer value is clamped, so
            // setting 1.5 stores 1.5 but applies 0 dB.
            set => _masterVolume = SetVolumeAndSave(AudioVolume.Master, value);
        }

        public float MusicVolume
        {
            get => _musicVolume;
            set => _musicVolume = SetVolumeAndSave(AudioVolume.Music, value);
        }

        public float SfxVolume
        {
            get => _sfxVolume;
            set => _sfxVolume = SetVolumeAndSave(AudioVolume.Effects, value);
        }

        public void Initialize()
        {
            _masterVolume = InitializeVolume(AudioVolume.Master);
            _musicVolume = InitializeVolume(AudioVolume.Music);
            _sfxVolume = InitializeVolume(AudioVolume.Effects);
        }

        private float InitializeVolume(AudioVolume type)
        {
            PlayerPrefsKey key = type.ToPlayerPrefsKey();

            // A missing key means full volume, 1.0, which maps to 0 dB.
            float initialValue = _playerPrefsRepository.HasKey(key) ? _playerPrefsRepository.GetFloat(key) : 1.0f;
            SetVolume(type, initialValue);

            return initialValue;
        }

        private float SetVolumeAndSave(AudioVolume type, float relative)
        {
            SetVolume(type, relative);
            _playerPrefsRepository.SetFloat(type.ToPlayerPrefsKey(), relative);
            // Save runs on every set, so each change is written to player prefs at once.
            _playerPrefsRepository.Save();
            return relative;
        }

        private void SetVolume(AudioVolume type, float relative)
        {
            float volume = RelativeToVolume(relative);
            _audioMixer.SetFloat(type.ToMixerProperty(), volume);
        }

        /// <summary>
        /// Clamps to 0..1, and 0 or less gives -80 dB. Below 0.1 the curve is 20·log10(x) − 40, so
        /// 0.05 gives about −66 dB and 0.01 gives −80. From 0.1 up it is 60·log10(x): 0.1 gives
        /// −60, 0.5 about −18, 1 gives 0. Both branches give −60 at 0.1, so the curve has no jump
        /// there.
        /// </summary>
        public static float RelativeToVolume(float relative)
        {
            float clampedRelative = Mathf.Clamp(relative, 0, 1);
            if (clampedRelative <= 0)
            {
                return -80;
            }

            if (clampedRelative < 0.10f)
            {
                return Mathf.Log10(clampedRelative) * 20 - 40;
            }

            return Mathf.Log10(clampedRelative) * 60;
        }
    }

    public static class AudioVolumeExtensions
    {
        public static string ToMixerProperty(this AudioVolume audioVolume)
        {
            // These names are passed to AudioMixer.SetFloat as exposed parameter names; an enum
            // value outside the three cases throws.
            return audioVolume switch
            {
                AudioVolume.Master => "MasterVolume",
                AudioVolume.Music => "MusicVolume",
                AudioVolume.Effects => "SFXVolume",
                _ => throw new ArgumentOutOfRangeException(nameof(audioVolume), audioVolume, null)
            };
        }

        public static PlayerPrefsKey ToPlayerPrefsKey(this AudioVolume audioVolume)
        {
            // Maps each volume type to its own prefs key; unknown values throw, as for the mixer
            // names.
            return audioVolume switch
            {
                AudioVolume.Master => PlayerPrefsKey.MasterVolume,
                AudioVolume.Music => PlayerPrefsKey.MusicVolume,
                AudioVolume.Effects => PlayerPrefsKey.EffectsVolume,
                _ => throw new ArgumentOutOfRangeException(nameof(audioVolume), audioVolume, null)
            };
        }
    }
}
