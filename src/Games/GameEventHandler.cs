/*
 * Passes timer phases on: each Event_ method raises the event for the same phase. A phase with no
 * subscriber does nothing, because the null-conditional call skips an empty event. The host
 * subscribes to every event to log it. Going back to the selection scene instead loads that scene
 * by name, which replaces the current one.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.scripts.Games
{
    /// <summary>
    /// The scene's hub: hands each timer phase on to the game's parts through its own event.
    /// </summary>
    public class GameEventHandler : MonoBehaviour
    {
        public event Action OnTimer_LastChance;
        public event Action OnTimer_NoMoreBet;
        public event Action OnTimer_StartSpin;
        public event Action OnTimer_CollectResult;
        public event Action OnTimer_CollectResultSecond;

        public void Event_OnTimer_LastChance()
        {
            OnTimer_LastChance?.Invoke();
        }

        public void Event_OnTimer_NoMoreBet()
        {
            OnTimer_NoMoreBet?.Invoke();
        }

        public void Event_OnTimer_StartSpin()
        {
            OnTimer_StartSpin?.Invoke();
        }

        public void Event_OnTimer_CollectResult()
        {
            OnTimer_CollectResult?.Invoke();
        }

        public void Event_OnTimer_CollectResultSecond()
        {
            OnTimer_CollectResultSecond?.Invoke();
        }

        public void Event_BackToSelectionScene()
        {
            SceneManager.LoadScene("SelectionScene");
        }
    }
}
