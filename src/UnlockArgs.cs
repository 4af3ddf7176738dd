/// <summary>
/// Unlock payload with id, random flag, unlock state, fill amount and text.
/// </summary>
public class UnlockArgs {
    public bool isRandom;
    public int id;
    public bool isUnlock;
    public float fillBar;
    public string text;
}
