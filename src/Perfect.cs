/*
 * Shows a popup for a streak count. Init scales the object up from zero with an overshoot ease,
 * plays a sound and picks the colors and label from p.num.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Perfect : MonoBehaviour
{
	[SerializeField]
	public Text txt_num;
    [SerializeField]
    public Color[] perfectColor;
    [SerializeField]
	public Color[] textColor;

	public void Init(PerfectArgs p)
	{    
        transform.DOScale(Vector2.zero, 0.3f).From().SetEase(Ease.OutBack);
        // num 2 maps to index 0 and num 3 to index 1. Any num of 4 or more is capped at index 2,
        // so the sound is V_winstar1, 2 or 3.
        int index = p.num - 2;
        if (index >= 2) index = 2;
        Game.Instance.Sound.PlaySFX("V_winstar" + (index + 1));
        GetComponent<Image>().color = perfectColor[index];
        txt_num.GetComponent<Text>().color = textColor[index];
        this.txt_num.text = "+" + p.num;
	}
}
