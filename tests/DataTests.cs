/*
 * Tests DataPersist and LocalDB through GameRuns, most of them not started, so that DataPersist is
 * called directly against a fresh data folder. Loaded and PlayerFile read DataPersist's private
 * statics by reflection: a non-null playerData means the data has been loaded, and BASE_PATH names
 * the folder under the run's sdcard directory. A restart is simulated by copying one run's data
 * folder, without res, into a second run before the host starts. PlayerPrefs.DeleteAll and
 * File.Delete remove one of the two stores, so that a reload shows which store each value comes
 * from.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ETModel;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// DataPersist's xor'd file and PlayerPrefs, and LocalDB's helpers over them.
    /// </summary>
    [Collection("Game")]
    public class DataTests
    {
        private static bool Loaded => typeof(DataPersist).GetField("playerData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) != null;

        /// <summary>
        /// Builds DataPath/sdcard/&lt;BASE_PATH&gt;/&lt;Application.identifier&gt;/player.json.
        /// </summary>
        private static string PlayerFile(GameRun run) => Path.Combine(run.DataPath, "sdcard", (string)typeof(DataPersist).GetField("BASE_PATH", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), Application.identifier, "player.json");

        /// <summary>
        /// The player's data a data folder keeps: the external storage folder and PlayerPrefs.
        /// </summary>
        private static void CopyPlayerData(string from, string to)
        {
            // Paths under res are skipped because each GameRun makes its own res copy, whose
            // config names that run's server port. Copying the old res would point the second run
            // at the first run's port.
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories).Where(f => !Path.GetRelativePath(from, f).StartsWith("res")))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        [Fact]
        public void TheRegistrationTimeOutlivesARestartInTheFileAndInPlayerPrefs()
        {
            // Kept outside DataPath because Dispose deletes DataPath.
            string kept = Path.Combine(Path.GetTempPath(), "game-kept-" + Guid.NewGuid().ToString("N"));
            string time;
            using (GameRun run = new GameRun(start: false))
            {
                // Read permission granted before GameLogin opens, as on a device (the harness can
                // open GameLogin before AndroidPermission's first check at 0.1 s).
                Host.Program.Start();
                // The wait also requires the player file to exist, so the copy below includes it.
                DataPersist.LoadPlayerJson();
                Assert.True(run.RunUntil(() => GameRun.Find("Btn_StartMatch") != null && Loaded && File.Exists(PlayerFile(run)), 60));
                time = LocalDB.GetPlayerRegistTime();
                CopyPlayerData(run.DataPath, kept);
            }
            using (GameRun run = new GameRun(start: false))
            {
                // The copy runs before Host.Program.Start, so the second run loads the first run's
                // data instead of creating new data.
                CopyPlayerData(kept, run.DataPath);
                Host.Program.Start();
                Assert.True(run.RunUntil(() => GameRun.Find("Btn_StartMatch") != null && Loaded, 60));
                run.Run(0.5f);
                Assert.Equal(time, LocalDB.GetPlayerRegistTime());
                byte[] file = File.ReadAllBytes(PlayerFile(run));
                // A first byte other than '{' shows the file is not stored as plain JSON. Xoring
                // every byte with 'q' turns it back into JSON.
                Assert.NotEqual((byte)'{', file[0]);
                JsonData json = JsonMapper.ToObject(Encoding.UTF8.GetString(file.Select(b => (byte)(b ^ 'q')).ToArray()));
                Assert.Equal(time, (string)json["PlayerAcount_"]);
                Assert.Equal(time, PlayerPrefs.GetString("PlayerAcount_"));
            }
            // Reached only when every assertion passed, so a failure leaves the kept folder
            // behind.
            Directory.Delete(kept, true);
        }

        [Fact]
        public void LocalDBValuesSurviveAReloadFromTheFileAlone()
        {
            using (GameRun run = new GameRun(start: false))
            {
                DataPersist.LoadPlayerJson();
                // Clearing MyName lets the first UpdateMyName below count as a change.
                LocalDB.MyName = null;
                LocalDB.SetColorState("Red", true);
                LocalDB.SetLevelState("Map2");
                // Eleven calls of 3 make 33. The flag is still false when the count is 30 and true
                // once it is 33.
                for (int i = 1; i <= 11; i++)
                {
                    Assert.False(LocalDB.GetMicrophoEverState());
                    LocalDB.SetMicrophoneUseNum(3);
                }
                Assert.True(LocalDB.GetMicrophoEverState());
                DataPersist.SetFloat("Volume", 0.25f);
                Assert.True(LocalDB.UpdateMyName("小明"));
                // Setting the same name again returns false.
                Assert.False(LocalDB.UpdateMyName("小明"));
                Assert.Equal("小明", PlayerPrefs.GetString("K_N"));

                // With PlayerPrefs wiped, every value checked below has to come from the file.
                PlayerPrefs.DeleteAll();
                DataPersist.LoadPlayerJson();
                Assert.True(LocalDB.GetColorState("Red"));
                Assert.False(LocalDB.GetColorState("Blue"));
                Assert.True(LocalDB.GetLevelState("Map2", false));
                Assert.False(LocalDB.GetLevelState("Map3", false));
                Assert.Equal(33, LocalDB.GetMicrophoneUseNum());
                Assert.True(LocalDB.GetMicrophoEverState());
                Assert.Equal(0.25f, DataPersist.GetFloat("Volume"));
            }
        }

        [Fact]
        public void PlayerPrefsCarryWhatTheFileLacksUntilTheNextSaveWritesIt()
        {
            using (GameRun run = new GameRun(start: false))
            {
                // Set before any load, so no player file exists yet and the value sits only in
                // PlayerPrefs.
                DataPersist.SetInt("Coins", 5);
                Assert.False(File.Exists(PlayerFile(run)));
                // The load takes Coins from PlayerPrefs because the file lacks it.
                DataPersist.LoadPlayerJson();
                Assert.True(DataPersist.HasKey("Coins"));
                Assert.Equal(5, DataPersist.GetInt("Coins"));
                DataPersist.SetString("Hat", "红帽");
                // After PlayerPrefs is wiped, both values still load, so the SetString after the
                // load wrote Coins and Hat to the file.
                PlayerPrefs.DeleteAll();
                DataPersist.LoadPlayerJson();
                Assert.Equal(5, DataPersist.GetInt("Coins"));
                Assert.Equal("红帽", DataPersist.GetString("Hat"));

                // With the file gone, Hat comes back from PlayerPrefs. Coins was wiped from
                // PlayerPrefs at the earlier DeleteAll, so it reads as the default 0.
                File.Delete(PlayerFile(run));
                PlayerPrefs.SetString("Hat", "蓝帽");
                DataPersist.LoadPlayerJson();
                Assert.Equal("蓝帽", DataPersist.GetString("Hat"));
                Assert.Equal(0, DataPersist.GetInt("Coins"));
            }
        }
    }
}
