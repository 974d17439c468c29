namespace ETModel
{
    //游戏结束原因
    public enum GameOverEnum
    {
        AdminKick,
    }
}
