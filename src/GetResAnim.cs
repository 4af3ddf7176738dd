/*
 * Shows a resource popup. Init activates the object and fills in the icon, count and tip text from
 * a GetResAnimArgs, hiding or blanking each part whose value is null. Update then moves the popup
 * upward every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class GetResAnim : MonoBehaviour
{
    [SerializeField]
    GameObject resItem;
    [SerializeField]
    Image img_resIcon;
    [SerializeField]
    Text txt_renCount;
    [SerializeField]
    Text txt_tipsInfo;

    public void Init(GetResAnimArgs e)
    {
        gameObject.SetActive(true);
        if (e.img_resIcon != null)
        {
            img_resIcon.gameObject.SetActive(true);
            img_resIcon.sprite = e.img_resIcon;
        }
        else
        {
            // A null icon hides the Image object; a non-null icon shows it again.
            img_resIcon.gameObject.SetActive(false);
        }

        if (e.resCount != null)
        {
            txt_renCount.text = e.resCount;
        }
        else
        {
            txt_renCount.text = string.Empty;
        }

        if (e.tipsInfo != null)
        {
            txt_tipsInfo.gameObject.SetActive(true);
            txt_tipsInfo.text = e.tipsInfo;
        }
        else
        {
            // A null tip only clears the text and leaves the tip object's active state unchanged.
            txt_tipsInfo.text = string.Empty;
        }
    }

    /// <summary>
    /// auto moveup.
    /// update moveup
    /// </summary>
    private void Update()
    {
        // Moves up 150 units per second (30 times 5), scaled by frame time.
        transform.Translate(new Vector2(0, 30) * Time.deltaTime * 5);
    }
}
