/*
 * Holds the pause menu's controls help panel. Show and hide go through the panel tween when one is
 * assigned, and otherwise switch the GameObject on and off. The back button raises
 * OnBackButtonClicked so that the owner can close the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace View
{
    /// <summary>
    /// Controls help panel of the pause menu, shown and hidden like the sound panel.
    /// </summary>
    public sealed class ControlPanelView : MonoBehaviour
    {
        [SerializeField] private Button _backButton;
        [SerializeField] private UIPanelTweenView _controlPanelTween;

        public event Action OnBackButtonClicked;

        private void Awake()
        {
            // The listener added here is removed in OnDestroy, and both steps skip an unassigned
            // button.
            if (_backButton != null)
                _backButton.onClick.AddListener(BackButtonClick);
        }

        private void OnDestroy()
        {
            if (_backButton != null)
                _backButton.onClick.RemoveListener(BackButtonClick);
        }

        public void OnShow()
        {
            if (_controlPanelTween != null)
                _controlPanelTween.Show();
            else
                gameObject.SetActive(true);
        }

        public void OnHide()
        {
            if (_controlPanelTween != null)
                _controlPanelTween.Hide();
            else
                gameObject.SetActive(false);
        }

        private void BackButtonClick()
        {
            // If nothing has subscribed, the click does nothing.
            OnBackButtonClicked?.Invoke();
        }
    }
}
