/*
 * Stores per-player flags and counters through DataPersist, writing bools as 1 or 0 and reading
 * any positive int as true. The player's name is kept in MyName and in PlayerPrefs. The
 * registration time is written only once. Microphone use adds to a running total and raises a
 * second counter, which sets a lasting flag once it passes 10.
 */
using System;
using UnityEngine;

namespace ETModel
{
    public static class LocalDB
    {
        //玩家昵称（在游戏里点击玩家昵称修改后会存储并覆盖之前的存储）
        public static string MyName;
        private static readonly string K_NAME = "K_N";
        /// <summary>
        /// Unix epoch. The stored registration value is the TimeSpan from this date to local now,
        /// in TimeSpan.ToString form (days.hours:minutes:seconds.fraction).
        /// </summary>
        public static DateTime start_timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        
        public static void Init()
        {
        }

       

        //玩家注册游戏账号时间设置
        public static void SetPlayerRegistTime()
        {
            var registTime = GetPlayerRegistTime();
            // An empty string, the getter's default, means no time has been stored yet; any stored
            // value makes later calls return without writing.
            if (registTime != "")
            {
                return;
            }

            DataPersist.SetString("PlayerAcount_", (DateTime.Now - start_timestamp).ToString());
        }

        //获取玩家注册的时间
        public static string GetPlayerRegistTime()
        {
            return DataPersist.GetString("PlayerAcount_", "");
        }

        //设置是否进行过金手指操作
        public static void SetColorState(string _colorname, bool state)
        {
            DataPersist.SetInt(_colorname, BoolToInt(state));
        }

        //获取金手指操作的状态
        public static bool GetColorState(string _colorname)
        {
            return IntToBool(DataPersist.GetInt(_colorname, 0));
        }

        //设置在语音战斗小队中使用麦克风的次数
        public static void SetMicrophoneUseNum(int count)
        {
            // count is added to the stored total, while the second counter goes up by one per call
            // whatever count is. For example, calls with 3 and then 5 give a total of 8 and a
            // counter of 2.
            DataPersist.SetInt("MicroPhoneUseNum_", GetMicrophoneUseNum() + count);
            SetMicrophoneEverNum(GetMicrophoneEverNum() + 1);
        }

        //获取该玩家使用麦克风的次数
        public static int GetMicrophoneUseNum()
        {
            return DataPersist.GetInt("MicroPhoneUseNum_", 0);
        }

        //是否在一次语音战斗小队中使用过麦克风超过10次
        private static void SetMicrophoneEverNum(int count)
        {
            DataPersist.SetInt("MicroPhoneEverNum_", count);
            // The flag is set from the eleventh call onward and stays set, because this class only
            // ever writes true to it.
            if (GetMicrophoneEverNum() > 10)
            {
                SetMirophoneEverState(true);
            }
        }

        private static int GetMicrophoneEverNum()
        {
            return DataPersist.GetInt("MicroPhoneEverNum_", 0);
        }

        private static void SetMirophoneEverState(bool state)
        {
            DataPersist.SetInt("MicroPhoneEverState_", BoolToInt(state));
        }

        public static bool GetMicrophoEverState()
        {
            return IntToBool(DataPersist.GetInt("MicroPhoneEverState_", 0));
        }

        //设置通关指定场景的状态
        public static void SetLevelState(string _scenename)
        {
            // The key is "SCENE" plus the scene name, and this class has no way to clear it.
            DataPersist.SetInt("SCENE" + _scenename, BoolToInt(true));
        }

        //获取通关指定场景的状态
        public static bool GetLevelState(string _scenename,bool state)
        {
            // Returns true once SetLevelState has run for the same name; unknown names read 0 and
            // give false.
            return IntToBool(DataPersist.GetInt("SCENE" + _scenename, 0));
        }

        private static bool IntToBool(int value)
        {
            // Any positive value is true; 0 and negative values are false.
            return value > 0;
        }

        private static int BoolToInt(bool value)
        {
            return value ? 1 : 0;
        }

        public static bool UpdateMyName(string newName)
        {
            // newName must not be null, because calling Equals on null throws. An unchanged name
            // saves nothing and returns false.
            if (newName.Equals(MyName))
            {
                return false;
            }
            
            MyName = newName;
            // The name is written straight to PlayerPrefs under K_NAME, not through DataPersist.
            PlayerPrefs.SetString(K_NAME, newName);
            return true;
        }

       
        
       
    }
}
