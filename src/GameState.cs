/*
 * Game phases, running from Init and Menu through jumping and landing to End.
 */
using UnityEngine;

public enum GameState {
    Init,
    Menu,
    Run,
    WaitForStart,
    WaitForJump,
    Jump,
    Land,
    Pause,
    End,
    Null
}
