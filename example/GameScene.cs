/*
 * Builds the scene the scripts expect to find in Unity. It makes a Game object holding the event
 * hub and the health bar, and a Printer object holding the popup and the print handler, and
 * assigns by hand each field the inspector would fill. Every MonoBehaviour added here joins the
 * frame loop's scene, but none is started; the host or the test starts them afterwards. The bar,
 * the popup and the host's colour names all use these three colours, so the same values compare
 * equal everywhere.
 */
using Assets.scripts.Games;
using Assets.scripts.Print;
using Assets.scripts.Timer;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The game scene as Unity loads it: its components on their GameObjects, with the fields that
    /// the inspector sets assigned.
    /// </summary>
    public class GameScene
    {
        public static readonly Color Red = new Color(1, 0, 0);
        public static readonly Color Green = new Color(0, 1, 0);
        public static readonly Color Orange = new Color(1, 0.5f, 0);

        public readonly GameEventHandler GameEventHandler;
        public readonly HealthBar HealthBar;
        public readonly popupScript Popup;
        public readonly PrintHandler PrintHandler;

        public GameScene()
        {
            GameObject game = new GameObject { name = "Game" };
            GameEventHandler = game.AddComponent<GameEventHandler>();
            HealthBar = game.AddComponent<HealthBar>();
            HealthBar.EventCompleteListener = GameEventHandler;
            HealthBar.txtRetailerName = new Text();
            HealthBar.txtDrawTime = new Text();
            HealthBar.txtRetailerBalance = new Text();
            HealthBar.txtTimeLeft = new Text();
            HealthBar.txtCurrentTime = new Text();
            HealthBar.txtGameId = new Text();
            HealthBar.txtVersionInfo = new Text();
            HealthBar.ClipPlaceBet = new AudioClip { name = "PlaceBet" };
            HealthBar.ClipLastChance = new AudioClip { name = "LastChance" };
            HealthBar.ClipNoMore = new AudioClip { name = "NoMore" };
            // The bar keeps these colours in non-public instance fields, so they are set by
            // reflection. A name the bar lacks makes GetField give null, and SetValue then throws.
            foreach ((string field, Color color) in new[] { ("Red", Red), ("Green", Green), ("Orange", Orange) })
                typeof(HealthBar).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(HealthBar, color);

            GameObject printer = new GameObject { name = "Printer" };
            Popup = printer.AddComponent<popupScript>();
            // The label starts hidden, so the host shows a popup line only after ShowPopup has
            // enabled it.
            Popup.txtMessage = new Text { enabled = false };
            Popup.Success = Green;
            Popup.Warning = Orange;
            Popup.Danger = Red;
            PrintHandler = printer.AddComponent<PrintHandler>();
            PrintHandler.popupMsg = Popup;
        }
    }
}
