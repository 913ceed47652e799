/// <summary>
/// Names three kinds of reward: gem, heart and time.
/// </summary>
public enum RewardType
{
    Gem,
    Heart,
    Time
}
