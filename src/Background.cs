/*
 * Sets the gradient colors on the child object named "bg" from two color arrays, both indexed by
 * DynamicData.Col_Index. Init must run before OnChangeColor because it finds and caches the
 * renderer. Init applies the colors at once, and OnChangeColor tweens to them over
 * DynamicData.Col_Dur_BG seconds.
 */
using DG.Tweening;
using UnityEngine;

public class Background : MonoBehaviour
{
    private GameObject bg;
    private Renderer rend_bg;
    [Header("颜色测试")]
    public bool isTest;
    public int col_test;
    [Header("上面的背景颜色")]
    public Color[] col_bakcground_top;
    [Header("下面的背景颜色")]
    public Color[] col_bakcground_buttom;

    public void Init()
    {
        bg = transform.Find("bg").gameObject;
        rend_bg = bg.GetComponent<Renderer>();
        // Col_Index must be a valid index into both color arrays.
        int id = DynamicData.Col_Index;
        // A zero-length DOTween color tween sets the shader property right away instead of
        // animating it.
        rend_bg.material.DOColor(col_bakcground_buttom[id], "_TopColor", 0f);
        rend_bg.material.DOColor(col_bakcground_top[id], "_BottomColor", 0f);
    }

    public void OnChangeColor()
    {
        int id = DynamicData.Col_Index;
        rend_bg.material.DOColor(col_bakcground_buttom[id], "_TopColor", DynamicData.Col_Dur_BG);
        rend_bg.material.DOColor(col_bakcground_top[id], "_BottomColor", DynamicData.Col_Dur_BG);
    }
}
