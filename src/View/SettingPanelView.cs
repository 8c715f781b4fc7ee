/*
 * Runs the volume settings panel. OnShow fills three sliders from the injected sound service, then
 * shows the panel tweens, or activates the GameObject when no main tween is set. OnHide does the
 * reverse. Slider changes go straight to the matching Change*Volume call. The back button only
 * raises OnBackButtonClicked, which the owner uses to close the panel and restore its own buttons.
 */
using System;
using Model;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
namespace View
{
    public sealed class SettingPanelView : MonoBehaviour
    {
        [SerializeField] private Button _backButton;
        [Header("Volume")]
        [SerializeField] private Slider _volumeMasterSlider;
        [SerializeField] private Slider _volumeMusicSlider;
        [SerializeField] private Slider _volumeEffectSlider;
        [SerializeField] private UIPanelTweenView _settingPanelTween;
        [SerializeField] private UIPanelTweenView _settingBackPanelTween;
        /// <summary>
        /// Field-injected by Zenject. It is read by UpdateSliders and written by the slider
        /// handlers, so it must be injected before OnShow runs or any slider moves.
        /// </summary>
        [Inject] private ISoundService _sound;
        public event Action OnBackButtonClicked;
        public void OnShow()
        {
            // Sliders are refreshed before the panel appears, so it opens showing the service's
            // current levels.
            UpdateSliders();
            if (_settingPanelTween != null)
                _settingPanelTween.Show();
            else
                gameObject.SetActive(true);
            if (_settingBackPanelTween != null)
                _settingBackPanelTween.Show();
        }
        public void OnHide()
        {
            if (_settingPanelTween != null)
                _settingPanelTween.Hide();
            else
                gameObject.SetActive(false);
            if (_settingBackPanelTween != null)
                _settingBackPanelTween.Hide();
        }
        /// <summary>
        /// Listeners are attached in Awake and removed in OnDestroy, not in OnEnable and OnDisable,
        /// so they survive the SetActive toggling that OnShow and OnHide may do.
        /// </summary>
        private void Awake()
        {
            if (_backButton != null)
                _backButton.onClick.AddListener(BackButtonClick);
            if (_volumeMasterSlider != null)
                _volumeMasterSlider.onValueChanged.AddListener(OnChangeMasterValue);
            if (_volumeMusicSlider != null)
                _volumeMusicSlider.onValueChanged.AddListener(OnChangeMusicValue);
            if(_volumeEffectSlider != null)
                _volumeEffectSlider.onValueChanged.AddListener(OnChangeEffectValue);
        }
        private void OnDestroy()
        {
            if(_backButton != null)
                _backButton.onClick.RemoveListener(BackButtonClick);
            if(_volumeMasterSlider != null)
                _volumeMasterSlider.onValueChanged.RemoveListener(OnChangeMasterValue);
            if (_volumeMusicSlider != null)
                _volumeMusicSlider.onValueChanged.RemoveListener(OnChangeMusicValue);
            if (_volumeEffectSlider != null)
                _volumeEffectSlider.onValueChanged.RemoveListener(OnChangeEffectValue);
        }
        private void UpdateSliders()
        {
            // SetValueWithoutNotify skips onValueChanged, so loading a value does not call
            // Change*Volume back with the value the service just supplied.
            if (_volumeMasterSlider != null)
                _volumeMasterSlider.SetValueWithoutNotify(_sound.MasterVolume);
            if(_volumeMusicSlider != null)
                _volumeMusicSlider.SetValueWithoutNotify(_sound.MusicVolume); 
            if(_volumeEffectSlider != null)
                _volumeEffectSlider.SetValueWithoutNotify(_sound.EffectVolume);
        }
        private void OnChangeMasterValue(float value)
        {
            _sound.ChangeMasterVolume(value);
        }
        private void OnChangeMusicValue(float value)
        {
            _sound.ChangeMusicVolume(value);
        }
        private void OnChangeEffectValue(float value)
        {
            _sound.ChangeEffectVolume(value);
        }
        private void BackButtonClick()
        {
            OnBackButtonClicked?.Invoke();
        }
    }
}
