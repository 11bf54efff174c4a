/// <summary>
/// Indexes into the Dice_SFX cue list, as Player_SEPlayer.playSE takes them.
/// </summary>
public static class Player_AudioWorkNameData
{
    public const int SE_PlayerAttack_01 = 5;
    public const int SE_Dash_01 = 7;
    public const int SE_Bullet_01 = 10;
    public const int SE_Slide_01 = 13;
    public const int SE_Rotate_01 = 14;
    public const int SE_RockVibration_01 = 15;
    public const int SE_SnowVibration_01 = 16;
    public const int SE_RockBreak_01 = 17;
    public const int SE_SnowBreak_01 = 18;
    public const int SE_IceMelt_01 = 19;
}
