/*
 * Shows the player's form by enabling the light or night object and swapping the Animator
 * controller to match.
 */
using Model;
using UnityEngine;
namespace View
{
    public sealed class PlayerFormView : MonoBehaviour
    {
        [SerializeField] private Animator _animator;
        [SerializeField] private GameObject _eaeLight;
        [SerializeField] private GameObject _eaeNight;
        [Header("Animator Controllers")]
        [SerializeField] private RuntimeAnimatorController _lightAnimatorController;
        [SerializeField] private RuntimeAnimatorController _darkAnimatorController;
        public void Render(PlayerForm form)
        {
            // Both objects must be set to switch them.
            if (_eaeLight != null && _eaeNight != null)
            {
                // Light enables the light object. Any other form enables the night object.
                if (form == PlayerForm.Light)
                {
                    _eaeLight.SetActive(true);
                    _eaeNight.SetActive(false);
                } else
                {
                    _eaeNight.SetActive(true);
                    _eaeLight.SetActive(false);
                }
            }
            // The controller swap runs even when the form objects are unset, and any form other
            // than Light gets the dark controller.
            if (_animator != null)
            {
                _animator.runtimeAnimatorController = form == PlayerForm.Light ? _lightAnimatorController : _darkAnimatorController;
            }
        }
    }
}
