/// <summary>
/// Event names used as keys with Notify.AddObserver and Notify.Broadcast. Each constant holds a
/// distinct string, so observers of one event never receive another event's broadcasts, and a new
/// event needs a value that isn't already listed here.
/// </summary>
public class NotifyEvents
{
    public static readonly string EVENT_PlayMonsterDeadAudio = "event_1";
    public static readonly string EVENT_GameFail = "event_2";
    public static readonly string EVENT_GameWin = "event_3";
    public static readonly string EVENT_ShowBackToMenuUI = "event_4";
    public static readonly string EVENT_HideBackToMenuUI = "event_5";
    public static readonly string EVENT_PlaySkillAudio = "event_5a";
    public static readonly string EVENT_PlayMonsterBossComingAudio = "event_6";
    public static readonly string EVENT_PlayHeroUpgradeAudio = "event_7";
    public static readonly string EVENT_PlayChangeGold = "event_8";
    public static readonly string EVENT_PlayMonsterHurt = "event_9";
    public static readonly string EVENT_PlayChangeHeroAudio = "event_10";
    public static readonly string EVENT_PrizeHero = "event_11";
    public static readonly string EVENT_PrizeHeroPower = "event_12";
}
