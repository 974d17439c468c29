/*
 * Holds scene name constants; GameLogin is the only one.
 */
namespace ETModel
{
    //场景名
    public static class SceneName
    {
        public const string GameLogin = "GameLogin";
    }
}
