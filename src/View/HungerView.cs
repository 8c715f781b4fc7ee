using Model;
using UnityEngine;

namespace View
{
    /// <summary>
    /// One hunger bar per form; only the active form's bar is on screen.
    /// </summary>
    public sealed class HungerView : MonoBehaviour
    {
        [SerializeField] private ValueBarView _lightBar;
        [SerializeField] private ValueBarView _darkBar;

        public void Render(PlayerForm form, float value, float maxValue, float percent, HungerStage stage)
        {
            // Any form other than Light uses the dark bar, as the hunger config does.
            ValueBarView active = form == PlayerForm.Light ? _lightBar : _darkBar;
            ValueBarView other = form == PlayerForm.Light ? _darkBar : _lightBar;

            other.Hide();
            active.Render(value, maxValue);
        }
    }
}
