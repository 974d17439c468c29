/*
 * Awake hook for GameControllerComponent; it forwards to Awake, which sets the static Instance.
 */
namespace ETModel
{
    [ObjectSystem]
    public class GameControllerComponentAwakeSystem : AwakeSystem<GameControllerComponent>
    {
        public override void Awake(GameControllerComponent self)
        {
            self.Awake();
        }
    }
}
