/*
 * Exercises UI helpers inside the GameLogin scene: the rising tip, HideAllUI, UIManager hide
 * callbacks, BaseActivity's panel queue, and MsgFacade's listener list. Panel records each Show in
 * the static Shown list so queue order can be asserted. Activity feeds panel names into uIItmes,
 * turning off the one named "Skipped", and adds a finish callback. Listener counts messages and
 * can deregister itself in the middle of a dispatch. Shown is shared by all tests, so the queue
 * test clears it before use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tips, HideAllUI and BaseActivity's queue, entered by their public calls in GameLogin.
    /// </summary>
    [Collection("Game")]
    public class UITests
    {
        private static readonly List<string> Shown = new List<string>();

        private class Panel : BaseUI
        {
            public override void Show(object data = null)
            {
                // The base Show runs first, so a panel is recorded only after it has been shown.
                base.Show(data);
                Shown.Add(this.name);
            }
        }

        private class Activity : BaseActivity
        {
            public void Queue(Action finish, params string[] panels)
            {
                foreach (string panel in panels)
                {
                    // The third argument is false only for "Skipped". The expected order later
                    // shows that this item is passed over.
                    new UIItme(panel, this.uIItmes, panel != "Skipped");
                }
                // The finish callback is expected to run only after the last queued panel closes.
                this.AddFinishCallback(this.uIItmes, () => finish());
            }
        }

        private class Listener : MsgRegister
        {
            public int Got;
            public bool Leave;

            /// <summary>
            /// Counts the message first, then deregisters when Leave is set. This lets the test
            /// check that removal during a dispatch does not skip later listeners.
            /// </summary>
            public void HandMsg(MsgType msg, object body = null)
            {
                this.Got++;
                if (this.Leave)
                {
                    MsgFacade.DeRegister(this);
                }
            }
        }

        private static void Tip(string text)
        {
            TipContent.TipData data = new TipContent.TipData();
            data.setValues(text, Color.red, FontStyle.Bold);
            MsgFacade.SendMsg(MsgType.ShowTipNew, data);
        }

        private static GameObject AtGameLogin(GameRun run)
        {
            Assert.True(run.RunUntil(() => SceneManager.GetActiveScene().name == "GameLogin", 60));
            // A tenth of a second more lets the scene's Tip object exist before it is looked up.
            run.Run(0.1f);
            return GameRun.Find("Tip");
        }

        [Fact]
        public void ATipRisesAndHidesHideAllUIHidesAndTheQueueShowsInOrder()
        {
            using (GameRun run = new GameRun())
            {
                GameObject tip = AtGameLogin(run);
                RectTransform rect = tip.GetComponent<RectTransform>();
                float y = rect.anchoredPosition.y;
                Tip("体力不足");
                Text text = tip.GetComponent<Text>();
                Assert.Equal(("体力不足", Color.red, FontStyle.Bold), (text.text, text.color, text.fontStyle));
                // Half a second in, the tip is still visible and has risen between 15 and 35
                // units. After 1.1 seconds in all, it is hidden at y + 50, the end of its rise.
                run.Run(0.5f);
                Assert.True(tip.activeSelf);
                Assert.InRange(rect.anchoredPosition.y - y, 15, 35);
                run.Run(0.6f);
                Assert.False(tip.activeSelf);
                Assert.Equal(y + 50, rect.anchoredPosition.y, 2);

                int hidden = 0;
                // The counter shows the hide callback runs once. HideAllUI triggers it, and the
                // two later HideUI calls on an already hidden UI add nothing.
                UIManager.Instance.ShowUI(UIType.UIDisconnect, false, null, () => hidden++);
                Assert.NotNull(GameRun.Find("UIDisconnect"));
                MsgFacade.SendMsg(MsgType.HideAllUI);
                Assert.Null(GameRun.Find("UIDisconnect"));
                UIManager.Instance.HideUI(UIType.UIDisconnect);
                UIManager.Instance.HideUI(UIType.UIDisconnect);
                Assert.Equal(1, hidden);
                // HideAllUI leaves UIHomePage in place.
                Assert.NotNull(GameRun.Find("UIHomePage"));

                // Two inactive panels, each with a close button tagged CloseButton, go under one
                // parent. The UIManager is added last, inside Engine.Build.
                GameObject panels = new GameObject("Panels");
                Engine.Build(() =>
                {
                    foreach (string name in new[] { "PanelA", "PanelB" })
                    {
                        GameObject panel = Host.Scenes.Make(name, panels.transform, active: false);
                        panel.AddComponent<Panel>();
                        Host.Scenes.MakeButton("Close" + name, panel.transform, null, "关闭").gameObject.tag = "CloseButton";
                    }
                    panels.AddComponent<UIManager>();
                });
                Shown.Clear();
                new GameObject("Activity").AddComponent<Activity>().Queue(() => Shown.Add("finish"), "PanelA", "Skipped", "PanelB");
                // Only the first panel shows at once; each later one waits for the previous close.
                Assert.Equal(new[] { "PanelA" }, Shown);
                run.Do("click ClosePanelA");
                Assert.Equal(new[] { "PanelA", "PanelB" }, Shown);
                run.Do("click ClosePanelB");
                Assert.Equal(new[] { "PanelA", "PanelB", "finish" }, Shown);
            }
        }

        [Fact]
        public void ATipShownMidRiseStartsOverAndIsNotHiddenByTheFirst()
        {
            using (GameRun run = new GameRun())
            {
                GameObject tip = AtGameLogin(run);
                RectTransform rect = tip.GetComponent<RectTransform>();
                float y = rect.anchoredPosition.y;
                Tip("一");
                // The second tip, sent 0.6 seconds into the first rise, starts again from y.
                run.Run(0.6f);
                Tip("二");
                Assert.Equal(y, rect.anchoredPosition.y, 2);
                run.Run(0.6f);
                // 1.2 seconds after the first tip, it is still up, so the first tip's hide did not
                // close the second.
                Assert.True(tip.activeSelf);
                Assert.Equal("二", tip.GetComponent<Text>().text);
                run.Run(0.5f);
                Assert.False(tip.activeSelf);
            }
        }

        [Fact]
        public void EveryListenerGetsAMessageOnceThoughOneLeavesWhileHandlingIt()
        {
            Listener first = new Listener(), leaving = new Listener { Leave = true }, last = new Listener();
            // first is registered twice. Its count of 2 after two sends shows a duplicate
            // registration is not delivered twice.
            foreach (Listener listener in new[] { first, leaving, last, first })
            {
                MsgFacade.Register(listener);
            }
            MsgFacade.SendMsg(MsgType.StartGame);
            MsgFacade.SendMsg(MsgType.StartGame);
            MsgFacade.DeRegister(first);
            MsgFacade.DeRegister(last);
            // leaving gets only the first message because it removes itself. last still gets both,
            // so the removal did not skip the listener after it.
            Assert.Equal((2, 1, 2), (first.Got, leaving.Got, last.Got));
        }
    }
}
