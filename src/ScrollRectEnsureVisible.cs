/*
 * After SnapTo, shifts the content panel 25 units left each frame until the target is within 45
 * units of the scroll rect's local origin on x.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollRectEnsureVisible : MonoBehaviour
{
    public ScrollRect scrollRect;
    public RectTransform contentPanel;
    public RectTransform targetForScroll;
    bool lerp;



    void Update() {
        if (lerp) {
            if (Mathf.Abs(scrollRect.transform.InverseTransformPoint(targetForScroll.position).x) < 45f) {
                Debug.Log("End scroll");
                lerp = false;
            }
            // The check runs before the shift, so the frame that ends scrolling still moves the
            // content 25 more.
            contentPanel.anchoredPosition = new Vector2((contentPanel.anchoredPosition.x - 25), contentPanel.anchoredPosition.y);
        }
    }


    public void SnapTo(RectTransform target) {
        Debug.Log("Start scroll");
        targetForScroll = target;
        lerp = true;
    }
}
