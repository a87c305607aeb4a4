/*
 * Shows a floating text with a "+" in front and hides its object once the animator's current clip
 * has played.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFloat : MonoBehaviour
{
    public Animator animator;
    public Text popText;

    private void Awake()
    {
        if (animator == null)
        { animator = GetComponent<Animator>(); }
        if (popText == null)
        { popText = GetComponent<Text>(); }

        if (!animator.isInitialized)
        { animator.Rebind(); }
        var clipInfo = animator.GetCurrentAnimatorClipInfo(0);
        // The delay is the length of the clip on layer 0.
        Invoke("SetDisable", clipInfo[0].clip.length);
    }

    public void SetText(string text)
    {
        popText.text = "+" + text;
    }
    private void SetDisable()
    {
        gameObject.SetActive(false);
    }
}
