using UnityEngine;

public static class LevelConsts
{
    /// <summary>
    /// Built from Application.dataPath, so in the editor both paths sit under Assets.
    /// </summary>
    public static readonly string LevelDir = Application.dataPath + @"\Game\Res\Levels";
    public static readonly string MapDir = Application.dataPath + @"\Game\Res\Maps";
}
