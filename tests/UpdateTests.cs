/*
 * Tests the bundle update screen using a temporary copy of the server's res folder whose Android
 * bundle list names two zero-filled bundles. ResWithBundles builds that copy: it copies every
 * file, writes each blank bundle, and writes BundleList.json with each bundle's name, size and MD5
 * hex. The first test confirms the download and checks the bundle sizes under the run's Bundles
 * folder. The second cancels to quit, then places the bundles in advance so no update screen
 * opens. Each test deletes its folder after its runs are disposed.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The update screen, against a copy of res/ whose bundle list names two blank bundles.
    /// </summary>
    [Collection("Game")]
    public class UpdateTests
    {
        /// <summary>
        /// The sizes total 50000 bytes, which at 1024 bytes per kb is the 48.8kb the description
        /// asserts.
        /// </summary>
        private static readonly (string Name, int Size)[] Bundles = { ("ui/uilogin.unity3d", 30000), ("ui/uihome.unity3d", 20000) };

        /// <summary>
        /// Returns null when the object is not in the scene.
        /// </summary>
        private static string Text(string name) => GameRun.Find(name)?.GetComponent<Text>().text;

        private static string ResWithBundles()
        {
            // A new GUID folder per call keeps tests from sharing files.
            string res = Path.Combine(Path.GetTempPath(), "game-res-" + Guid.NewGuid().ToString("N"));
            string from = Server.Program.FindRes();
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // Keeps each file at the same relative path under the copy.
                string to = Path.Combine(res, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            string list = "";
            foreach ((string name, int size) in Bundles)
            {
                byte[] blank = new byte[size];
                Directory.CreateDirectory(Path.Combine(res, "Android", "ui"));
                File.WriteAllBytes(Path.Combine(res, "Android", name), blank);
                // Appends one JSON object per bundle. The leading comma is left off only while
                // list is still empty, so the first entry has none.
                list += $"{(list == "" ? "" : ",")}{{\"Name\":\"{name}\",\"Size\":{size},\"MD5\":\"{Convert.ToHexString(MD5.HashData(blank))}\"}}";
            }
            File.WriteAllText(Path.Combine(res, "Android", "BundleList.json"), "{\"Files\":[" + list + "]}");
            return res;
        }

        [Fact]
        public void MissingBundlesOpenTheScreenAndConfirmDownloadsThem()
        {
            string res = ResWithBundles();
            using (GameRun run = new GameRun(resDir: res))
            {
                Assert.True(run.RunUntil(() => GameRun.Find("ComfirmBtn") != null, 60));
                Assert.Equal("发现版本更新，更新大小约为48.8kb,是否更新？", Text("DescriptionTxt"));
                // Progress text appears only after confirm.
                Assert.Null(GameRun.Find("ProgressTxt"));
                run.Do("click ComfirmBtn");
                Assert.Null(GameRun.Find("ComfirmBtn"));
                Assert.True(run.RunUntil(() => Text("ProgressTxt") == "100%", 60));
                // The speed must start with a nonzero digit and end in b/s, optionally with k or
                // m.
                Assert.Matches(@"^[1-9][\d.]*[km]?b/s$", Text("SpeedTxt"));
                foreach ((string name, int size) in Bundles)
                {
                    // Each downloaded file must match its listed size byte for byte.
                    Assert.Equal(size, new FileInfo(Path.Combine(run.DataPath, "Bundles", name)).Length);
                }
                Assert.True(run.RunUntil(() => SceneManager.GetActiveScene().name == "GameLogin" && GlobalData.isConnect, 60));
                Assert.Null(GameRun.Find("UIDownLoaing"));
                Assert.Null(GameRun.Find("UILoading"));
            }
            Directory.Delete(res, true);
        }

        [Fact]
        public void CancelQuitsAndNothingMissingOpensNoScreen()
        {
            string res = ResWithBundles();
            using (GameRun run = new GameRun(resDir: res))
            {
                Assert.True(run.RunUntil(() => GameRun.Find("CancleBtn") != null, 60));
                run.Do("click CancleBtn");
                Assert.True(Application.quitRequested);
            }
            // With start: false, bundles can be placed before the client starts.
            using (GameRun run = new GameRun(resDir: res, start: false))
            {
                foreach ((string name, int _) in Bundles)
                {
                    // These are the same blank bytes the list hashes, so nothing counts as
                    // missing.
                    Directory.CreateDirectory(Path.Combine(run.DataPath, "Bundles", "ui"));
                    File.Copy(Path.Combine(res, "Android", name), Path.Combine(run.DataPath, "Bundles", name));
                }
                Host.Program.Start();
                bool opened = false;
                Assert.True(run.RunUntil(() =>
                {
                    // Records every check during the wait, catching a screen that opens and closes
                    // before GameLogin is reached.
                    opened |= GameRun.Find("UIDownLoaing") != null;
                    return SceneManager.GetActiveScene().name == "GameLogin";
                }, 60));
                Assert.False(opened);
            }
            Directory.Delete(res, true);
        }
    }
}
