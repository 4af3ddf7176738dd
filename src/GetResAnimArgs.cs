/*
 * Event payload for tip animations holding an icon sprite, a count text and a tip text.
 */
using UnityEngine;

public class GetResAnimArgs
{
    public Sprite img_resIcon;
    public string resCount;
    public string tipsInfo;
}
