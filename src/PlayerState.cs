/*
 * Player states; Null is declared first, so it is value 0 and the default.
 */
using UnityEngine;

public enum PlayerState {
    Null,
    Jumping,
    Land,
    Dead
}
