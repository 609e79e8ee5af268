/*
 * In every LateUpdate, sets each state of this object's legacy Animation to AnimationRate,
 * overriding speeds set earlier in the frame.
 */
using UnityEngine;

/// <summary>
/// アニメーションの速さを後から合わせる
/// </summary>
public class LateUpdater : MonoBehaviour
{
    public float AnimationRate = 1.0f;

    void LateUpdate()
    {
        if (animation == null)
        {
            return;
        }
        foreach (AnimationState state in animation)
        {
            state.speed = AnimationRate;
        }
    }
}
