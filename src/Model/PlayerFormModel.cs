/*
 * Holds the player's current form and raises Changed with the new value only when SetForm receives
 * a different form.
 */
using System;

namespace Model
{
    public sealed class PlayerFormModel
    {
        public event Action<PlayerForm> Changed;

        public PlayerForm CurrentForm { get; private set; }

        public void SetForm(PlayerForm form)
        {
            if (CurrentForm == form)
            {
                return;
            }

            CurrentForm = form;
            Changed?.Invoke(CurrentForm);
        }
    }
}
