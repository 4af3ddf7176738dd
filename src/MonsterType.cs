/// <summary>
/// Six monster kinds numbered 0 to 5; Monster0 is the default.
/// </summary>
public enum MonsterType {
    Monster0,
    Monster1,
    Monster2,
    Monster3,
    Monster4,
    Monster5
}
