/*
 * Drives the draw countdown and header display of a game screen. StartTimer seeds the remaining
 * seconds from the server's draw time and current time, resets the one-shot flags and starts a
 * once-per-second local clock; Update then counts down with frame time and fires last-chance,
 * no-more-bet, start-spin and two result-collection events on the GameEventHandler, each once per
 * countdown, as the count passes fixed one-second windows. IsTimerRunning and AllowBet report from
 * the same remaining time whether the draw is still ahead and whether bets are still open.
 */
using Assets.scripts.Games;
using SelectionSceneResponse;
using Static;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.Timer
{
    [RequireComponent(typeof(AudioSource))]
    public class HealthBar : MonoBehaviour

    {
        public Text txtRetailerName;
        public Text txtDrawTime;
        public Text txtRetailerBalance;
        public Text txtTimeLeft;
        public Text txtCurrentTime;
        public Text txtGameId;
        public Text txtVersionInfo;
       
        public ProgressBar progressBar;
        public GameObject TimerItem;

        public GameEventHandler EventCompleteListener;

        [SerializeField]
        public AudioClip ClipNoMore;
        [SerializeField]
        public AudioClip ClipLastChance;
        [SerializeField]
        public AudioClip ClipPlaceBet;
        public DateTime DrawTime { get; set; }

        [SerializeField]
        private Color Red;

        [SerializeField]
        private Color Green;

        [SerializeField]
        private Color Orange;

        private float _TimeLeft;
        private DateTime _CurrentTimeLocal;

        private float _CountdownStartedFrom;

        private bool _LastChanceTriggered;
        private bool _NoMoreBetTriggered;

        private bool _CollectResultTriggered;

        private bool _CollectResultSecondTriggered;
        private bool _StartSpinTriggered;

        /// <summary>
        /// Accumulates frame time so the countdown label is refreshed about once a second rather
        /// than every frame.
        /// </summary>
        private float _frameTimer;

        private Vector3 _startPositionTimerBg;
        private Vector3 _targetPositionTimerBg;

        private float _movementTimeTimerBg;
        AudioSource audioSource;

        /// <summary>
        /// Without retailer data the screen returns to the selection scene before the audio source
        /// is fetched.
        /// </summary>
        private void Start()
        {
            if (Static_RuntimeVariable.Retailer_Data == null)
            {
                EventCompleteListener.Event_BackToSelectionScene();
                return;
            }
            audioSource = GetComponent<AudioSource>();
        }

        /// <summary>
        /// Remaining time is the draw-to-current difference in whole seconds, rounded down: 90.7
        /// seconds gives 90. CancelInvoke runs before InvokeRepeating so repeated calls do not
        /// stack clock ticks. Starting with fewer than 15 seconds left skips the last-chance event,
        /// whose window has already passed.
        /// </summary>
        public void StartTimer(DateTime drawTime, DateTime CurrentTime)
        {
            txtTimeLeft.enabled = true;
            txtDrawTime.enabled = true;
            txtDrawTime.text = drawTime.ToString("hh:mm:ss tt");
            _TimeLeft = Mathf.Floor(Convert.ToSingle((drawTime - CurrentTime).TotalSeconds));
            _CurrentTimeLocal = CurrentTime;
            CancelInvoke("UpdateCurrentTime");
            InvokeRepeating("UpdateCurrentTime", 0, 1f);
            _CountdownStartedFrom = _TimeLeft;
            txtTimeLeft.color = Green;
            _LastChanceTriggered = false;
            _NoMoreBetTriggered = false;
            _CollectResultTriggered = false;
            _CollectResultSecondTriggered = false;
            _StartSpinTriggered = false;
            audioSource.PlayOneShot(ClipPlaceBet);

            txtGameId.text =Static_RuntimeVariable.Draw_Data .GameID.ToString();
            txtRetailerName.text = Static_RuntimeVariable.Retailer_Data.Code;
            txtRetailerBalance.text = Static_RuntimeVariable.Retailer_Data.Balance.ToString();
            txtVersionInfo.text = "Version: " + Static_FixedVariable.AppVersionID.ToString();
        }

        /// <summary>
        /// Advances the displayed clock one second at a time from the server time given to
        /// StartTimer, not from the device clock.
        /// </summary>
        private void UpdateCurrentTime()
        {
            _CurrentTimeLocal = _CurrentTimeLocal.AddSeconds(1);
            txtCurrentTime.text = _CurrentTimeLocal.ToString("hh:mm:ss tt");
        }
        private void Update()
        {
         
            // Counting stops at -10 seconds, after the last result window between -4 and -5 has
            // passed.
            if (_TimeLeft > -10f)
            {
                _TimeLeft -= 1f * Time.deltaTime;
                // Each event fires in the frame where the count lies strictly inside its
                // one-second window, and its flag blocks a second firing; in order: 16 to 15 last
                // chance, 6 to 5 no more bets, 1 to 0 start spin, -2 to -3 first result, -4 to -5
                // second result.
                if (!_LastChanceTriggered && _TimeLeft > 15 && _TimeLeft < 16)
                {
                    EventCompleteListener.Event_OnTimer_LastChance();
                    txtTimeLeft.color = Orange;
                    audioSource.PlayOneShot(ClipLastChance);
                    _LastChanceTriggered = true;
                }
                if (!_NoMoreBetTriggered && _TimeLeft > 5 && _TimeLeft < 6)
                {
                    EventCompleteListener.Event_OnTimer_NoMoreBet();
                    txtTimeLeft.color = Red;
                    audioSource.PlayOneShot(ClipNoMore);

                    _NoMoreBetTriggered = true;
                }
                if (!_CollectResultTriggered && _TimeLeft > -3 && _TimeLeft < -2)
                {
                    EventCompleteListener.Event_OnTimer_CollectResult();
                    _CollectResultTriggered = true;
                }

                if(!_CollectResultSecondTriggered && _TimeLeft > -5f&&_TimeLeft < -4)
                {
                    EventCompleteListener.Event_OnTimer_CollectResultSecond();
                    _CollectResultSecondTriggered = true;
                }
                 
                if (!_StartSpinTriggered && _TimeLeft > 0f && _TimeLeft < 1)
                {
                    EventCompleteListener.Event_OnTimer_StartSpin();
                    _StartSpinTriggered = true;
                }
            }

            // The label shows one second less than _TimeLeft and is hidden once that shown value
            // reaches zero.
            if (_TimeLeft - 1f > 0)
            {
                if (!txtTimeLeft.enabled)
                {
                   txtTimeLeft.enabled = true;
                }
            }
            else
            {
                if (txtTimeLeft.enabled)
                {
                    txtTimeLeft.enabled = false;
                }
            }

            _frameTimer += Time.deltaTime;

            if (_frameTimer >1)
            {
                txtTimeLeft.text = SecondsToMinSec(_TimeLeft - 1);
                _frameTimer = 0;
            }

        }

        /// <summary>
        /// Rounds to the nearest whole second and prints minutes and seconds with two digits each:
        /// 125.4 becomes 125, shown as 02:05.
        /// </summary>
        private string SecondsToMinSec(float seconds)
        {
            TimeSpan t = new TimeSpan(0, 0, Convert.ToInt32(seconds));
            return string.Format("{0:00}:{1:00}",
                                 (int)t.TotalMinutes,
                                 t.Seconds);

        }

        public bool IsTimerRunning()
        {
            return _TimeLeft > 0;
        }

        /// <summary>
        /// Bets are allowed while more seconds remain than the LastBetBeforeDrawTime setting.
        /// </summary>
        public bool AllowBet()
        {
            return _TimeLeft > Static_SettingsVariable.LastBetBeforeDrawTime;
        }

        public void RequestBalanceClick()
        {
            if (Static_RuntimeVariable.LockUserInput)
                return;
        }

        public void TimeSpanChangeClick()
        {
            if (Static_RuntimeVariable.LockUserInput)
                return;
        }

        /// <summary>
        /// Shows the retailer balance minus points already placed on the board, with up to four
        /// decimals and no trailing zeros: 1000 minus 250.5 shows 749.5.
        /// </summary>
        public void RefreshBalance(decimal boardPoint)
        {
            txtRetailerBalance.text = (Static_RuntimeVariable.Retailer_Data.Balance - boardPoint).ToString("0.####");
        }
    }
}
