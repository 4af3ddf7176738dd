/// <summary>
/// Event payload carrying a single integer field named num.
/// </summary>
public class PerfectArgs {
    public int num;
}
