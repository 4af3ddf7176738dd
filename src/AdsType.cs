/// <summary>
/// Ad kinds; Null comes first, so it is value 0 and the default.
/// </summary>
public enum AdsType {
    Null,
    SignIn,
    Award,
    Revive,
    Trial
}
