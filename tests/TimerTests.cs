/*
 * Unit tests that drive the game scene's health bar through a simulated frame loop, checking its
 * labels, countdown phases, bet cut-off and balance display. xUnit runs the constructor again for
 * every test. It redirects console output, seeds the static retailer, draw and settings values,
 * builds the scene and records the name of each GameEventHandler event as it fires. Each test then
 * starts the loop, starts the timer with the draw 20 seconds ahead, advances simulated time and
 * asserts on labels, recorded phases and console lines.
 */
using Assets.scripts.Games;
using Assets.scripts.Timer;
using Example;
using SelectionSceneResponse;
using Static;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class TimerTests
    {
        /// <summary>
        /// Fixed reference instant. The draw is set 20 seconds after it, so elapsed simulated
        /// seconds map directly to time left.
        /// </summary>
        static readonly DateTime Now = new DateTime(2026, 12, 13, 19, 59, 40);
        readonly StringWriter output = new StringWriter();
        readonly List<string> phases = new List<string>();
        readonly HealthBar bar;

        public TimerTests()
        {
            // Captured so tests can assert on the "[audio]" and "[scene]" lines written to the
            // console.
            Console.SetOut(output);
            SceneManager.LoadScene("Game");
            Static_RuntimeVariable.Retailer_Data = new RetailerData { Code = "R1001", Balance = 100 };
            Static_RuntimeVariable.Draw_Data = new DrawData { GameID = 42 };
            Static_SettingsVariable.LastBetBeforeDrawTime = 10;
            GameScene scene = new GameScene();
            // Every public event gets a handler that appends its own name, so phases keeps the
            // firing order across all timer runs in a test.
            foreach (EventInfo phase in typeof(GameEventHandler).GetEvents())
                phase.AddEventHandler(scene.GameEventHandler, (Action)(() => phases.Add(phase.Name)));
            bar = scene.HealthBar;
        }

        [Fact]
        public void StartWithoutRetailerDataGoesBackToTheSelectionScene()
        {
            Static_RuntimeVariable.Retailer_Data = null;

            FrameLoop.Start();

            Assert.Contains("[scene] loaded SelectionScene", output.ToString());
        }

        [Fact]
        public void StartTimerFillsTheLabelsPlaysTheClipAndRunsTheClock()
        {
            FrameLoop.Start();
            bar.StartTimer(Now.AddSeconds(20), Now);
            FrameLoop.Run(0.01f);
            string clockAfterFirstFrame = bar.txtCurrentTime.text;

            FrameLoop.Run(3);

            Assert.Equal("08:00:00 PM", bar.txtDrawTime.text);
            Assert.Equal("42", bar.txtGameId.text);
            Assert.Equal("R1001", bar.txtRetailerName.text);
            Assert.Equal("100", bar.txtRetailerBalance.text);
            Assert.Equal("Version: 1", bar.txtVersionInfo.text);
            Assert.Contains("[audio] PlaceBet", output.ToString());
            Assert.Equal("07:59:41 PM", clockAfterFirstFrame);
            Assert.Equal("07:59:44 PM", bar.txtCurrentTime.text);
        }

        [Fact]
        public void CountdownFiresEachPhaseOnceInOrderForEveryStartTimer()
        {
            string[] onePass = { "OnTimer_LastChance", "OnTimer_NoMoreBet", "OnTimer_StartSpin", "OnTimer_CollectResult", "OnTimer_CollectResultSecond" };
            FrameLoop.Start();
            bar.StartTimer(Now.AddSeconds(20), Now);

            // With 20 seconds to go, 5 seconds leaves 00:15 in orange and 15 seconds leaves 5 in
            // red. By 35 seconds the label is hidden and all five phases have fired once.
            FrameLoop.Run(5);
            Assert.Equal(GameScene.Orange, bar.txtTimeLeft.color);
            Assert.Equal("00:15", bar.txtTimeLeft.text);
            Assert.True(bar.txtTimeLeft.enabled);
            FrameLoop.Run(10);
            Assert.Equal(GameScene.Red, bar.txtTimeLeft.color);
            FrameLoop.Run(20);
            Assert.False(bar.txtTimeLeft.enabled);
            Assert.Equal(onePass, phases);
            Assert.Contains("[audio] LastChance", output.ToString());
            Assert.Contains("[audio] NoMore", output.ToString());

            bar.StartTimer(Now.AddSeconds(20), Now);
            FrameLoop.Run(30);

            // The restarted timer must append the same five names, found from index 5 onward.
            Assert.Equal(onePass, phases.GetRange(5, phases.Count - 5));
        }

        [Fact]
        public void BettingClosesAtTheSettingAndTheTimerStopsAtZero()
        {
            FrameLoop.Start();
            bar.StartTimer(Now.AddSeconds(20), Now);

            // LastBetBeforeDrawTime is 10 and the draw is 20 seconds out, so betting stays open at
            // 9.5 seconds elapsed and closes at 10.
            FrameLoop.Run(9.5f);
            Assert.True(bar.AllowBet());
            FrameLoop.Run(0.5f);
            Assert.False(bar.AllowBet());
            Assert.True(bar.IsTimerRunning());
            FrameLoop.Run(10);
            Assert.False(bar.IsTimerRunning());
        }

        [Fact]
        public void RefreshBalanceShowsTheBalanceLessTheBoard()
        {
            // The seeded balance of 100 less 12.5 gives 87.5.
            bar.RefreshBalance(12.5m);

            Assert.Equal("87.5", bar.txtRetailerBalance.text);
        }
    }
}
