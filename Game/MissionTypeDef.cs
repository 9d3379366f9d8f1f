// ミッション種別定義
public enum MissionTypeDef
{
    RESCUE = 0,
    RUSH = 1,
    BOSS = 2,
    /// <summary>
    /// MAX_NUM is set to 100 rather than the count of three missions.
    /// </summary>
    MAX_NUM = 100
}
