using UnityEngine;

namespace Model
{
    /// <summary>
    /// Pausing stops scaled time; views that must animate while paused run on unscaled time.
    /// </summary>
    public sealed class GamePauseService
    {
        public bool IsPaused { get; private set; }

        public void Pause()
        {
            IsPaused = true;
            Time.timeScale = 0f;
        }

        public void Resume()
        {
            IsPaused = false;
            Time.timeScale = 1f;
        }
    }
}
