/*
 * Defines the match states and the component that holds the current match: map info, chosen map
 * step, room id and a gaming flag. Awake publishes the instance through a static field, and the
 * current state is static too, so it is shared.
 */
using UnityEngine;

namespace ETModel
{
    public enum GameState
    {
        /// <summary>
        /// None is the state that Clear and BackToHall reset to.
        /// </summary>
        None = 0,
        Idle,
        Wait,
        Ready,
        InGame,
        GameOver,
        Menu,
        ChoiceRole,
    }

    public class GameControllerComponent : Component
    {
        public static GameControllerComponent Instance = null;
        public static GameState curGameState;
        public MapInfo curMapInfo;
        public int MapStep;
        public long RoomId;
        public bool isGaming = false;

        public void Awake()
        {
            Instance = this;
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
