/// <summary>
/// Declares string constants for five achievement ids and two leaderboard ids, so code can refer to
/// each id by its field name rather than repeating the literal.
/// </summary>
public static class GPGSIds
{
    //achievements
    public const string achievement_play_1_multiplayer = "YOUR_ACHIEVEMENT_PLAY_1_MULTIPLAYER_ID";
    public const string leaderboard_single = "YOUR_LEADERBOARD_SINGLE_ID";


    public const string achievement_play_5_multiplayer = "YOUR_ACHIEVEMENT_PLAY_5_MULTIPLAYER_ID";
    public const string leaderboard_multiplayer = "YOUR_LEADERBOARD_MULTIPLAYER_ID";
    public const string achievement_buy_1_bus = "YOUR_ACHIEVEMENT_BUY_1_BUS_ID";
    public const string achievement_play_1_single = "YOUR_ACHIEVEMENT_PLAY_1_SINGLE_ID";
    public const string achievement_play_5_single = "YOUR_ACHIEVEMENT_PLAY_5_SINGLE_ID";
}
