/*
 * Event payload with a scene build index, sent by Game with E_ExitScene and E_EnterScene.
 */
using UnityEngine;

public class SceneArgs
{
    public int SceneIndex;
}
