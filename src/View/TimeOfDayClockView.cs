using TMPro;
using UnityEngine;

namespace View
{
    /// <summary>
    /// Clock hand that makes one full clockwise turn per game day, and the current day's text.
    /// </summary>
    public sealed class TimeOfDayClockView : MonoBehaviour
    {
        private const float MinutesPerDay = 1440f;

        [SerializeField] private Transform _arrow;
        [SerializeField] private TMP_Text _dayText;
        [SerializeField] private string _dayFormat = "День {0}";

        public void RenderArrow(int hour, int minute)
        {
            if (_arrow == null)
                return;
            // Negative Z turns clockwise; 06:00 gives -90 degrees.
            float angle = -360f * (hour * 60 + minute) / MinutesPerDay;
            _arrow.localRotation = Quaternion.Euler(0f, 0f, angle);
        }

        public void RenderText(int day)
        {
            if (_dayText != null)
                _dayText.text = string.Format(_dayFormat, day);
        }
    }
}
