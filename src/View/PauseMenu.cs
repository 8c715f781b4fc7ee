/*
 * Runs the pause overlay. The pause button shows the pause panel and sets Time.timeScale to 0.
 * Continue closes both sub-panels, hides the pause panel and restores a scale of 1. Exit restores
 * the scale and loads scene 0. The settings and control panels exclude each other: opening one
 * hides the other and the four menu buttons, and each panel's back event closes it and brings the
 * buttons back. Time.timeScale is reset to 1 in Awake, ExitToMenu and OnDestroy, so a paused scale
 * does not outlive this menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace View
{
    public sealed class PauseMenu : MonoBehaviour
    {
        [Header("Pause")]
        [SerializeField] private UIPanelTweenView _pausePanel;
        [SerializeField] private Button _pauseButton;
        [SerializeField] private Button _exitButton;
        [SerializeField] private Button _settingButton;
        [SerializeField] private Button _controlButton;
        
        [SerializeField] private Button _continueButton;
        [Header("Panels")]
        [SerializeField] private SettingPanelView _settingPanelView;
        [SerializeField] private ControlPanelView _controlPanelView;
        private bool _isPaused;

        private void Awake()
        {
            _isPaused = false;
            Time.timeScale = 1f;
            // Hiding both panels at startup also runs SetActiveButtonsPanel(true), so the menu
            // buttons start visible.
            HideSetting();
            HideControl();
        }
        /// <summary>
        /// Listeners are attached on enable and removed on disable in matching pairs, so they are
        /// not added twice when the object is re-enabled.
        /// </summary>
        private void OnEnable()
        {
            _pauseButton.onClick.AddListener(PauseGame);
            _exitButton.onClick.AddListener(ExitToMenu);
            _settingButton.onClick.AddListener(OpenSetting);
            _controlButton.onClick.AddListener(OpenControl);
            _continueButton.onClick.AddListener(ContinueGame);
            _settingPanelView.OnBackButtonClicked += HideSetting;
            _controlPanelView.OnBackButtonClicked += HideControl;
        }
        private void OnDisable()
        {
            _pauseButton.onClick.RemoveListener(PauseGame);
            _exitButton.onClick.RemoveListener(ExitToMenu);
            _settingButton.onClick.RemoveListener(OpenSetting);
            _controlButton.onClick.RemoveListener(OpenControl);
            _continueButton.onClick.RemoveListener(ContinueGame);
            _settingPanelView.OnBackButtonClicked -= HideSetting;
            _controlPanelView.OnBackButtonClicked -= HideControl;
        }
        private void PauseGame()
        {
            _isPaused = true;
            if (_pausePanel != null)
            {
                _pausePanel.Show();
            }
            Time.timeScale = 0f;
        }
        private void ContinueGame()
        {
            _isPaused = false;
            // Sub-panels are closed first, so resuming never leaves settings or controls open
            // behind a hidden pause panel.
            HideSetting();
            HideControl();
            if (_pausePanel != null)
            {
                _pausePanel.Hide();
            }
            Time.timeScale = 1f;
        }
        private void ExitToMenu()
        {
            _isPaused = false;
            // The scale is restored before the load so the menu scene does not start frozen.
            Time.timeScale = 1f;
            // Index 0 refers to the first scene in the build settings.
            SceneManager.LoadScene(0);
        }
        private void OpenSetting()
        {
            if (_settingPanelView != null)
            {
                _settingPanelView.OnShow();
            }
            // Settings and controls share screen space, so opening one hides the other.
            if (_controlPanelView != null)
            {
                _controlPanelView.OnHide();
            }
            SetActiveButtonsPanel(false);
        }
        private void HideSetting()
        {
            if (_settingPanelView != null)
            {
                _settingPanelView.OnHide();
            }
            SetActiveButtonsPanel(true);
        }
        private void OpenControl()
        {
            if (_controlPanelView != null)
            {
                _controlPanelView.OnShow();
            }
            if (_settingPanelView != null)
            {
                _settingPanelView.OnHide();
            }
            SetActiveButtonsPanel(false);
        }
        private void HideControl()
        {
            if (_controlPanelView != null)
            {
                _controlPanelView.OnHide();
            }
            SetActiveButtonsPanel(true);
        }
        /// <summary>
        /// The pause button is not in this group and keeps its state while a sub-panel is open.
        /// </summary>
        private void SetActiveButtonsPanel(bool isActive)
        {
            if (_exitButton != null) _exitButton.gameObject.SetActive(isActive);
            if (_settingButton != null) _settingButton.gameObject.SetActive(isActive);
            if (_controlButton != null) _controlButton.gameObject.SetActive(isActive);
            if (_continueButton != null) _continueButton.gameObject.SetActive(isActive);
        }
        private void OnDestroy()
        {
            Time.timeScale = 1f;
        }
    }
}
