using UnityEngine;

/// <summary>
/// Fade: alpha runs from 0 (clear) to 1 (black), moving in the direction fadeDir while active.
/// </summary>
public class FadeOutCamera : MonoBehaviour
{
    public float alpha;
    public int fadeDir = -1;
    public float fadeSpeed = 0.8f;

    void Update()
    {
        alpha = Mathf.Clamp01(alpha + fadeDir * fadeSpeed * Time.deltaTime);
    }
}
