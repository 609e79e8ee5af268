/*
 * A cursor that Enter shows and Exit hides, easing each frame toward a point given in screen
 * pixels.
 */
using UnityEngine;

/// <summary>
/// 対象選択中のカーソル（画面上の対象の位置へ動く）
/// </summary>
public class EffectTargetCursor : MonoBehaviour
{
    /// <summary> 追従の速さ </summary>
    public float MoveRate = 10f;

    Vector3 mMoveTo;

    public void Enter()
    {
        gameObject.SetActive(true);
    }

    public void Exit(bool iIsDecide)
    {
        gameObject.SetActive(false);
    }

    /// <summary> 画面座標を指定 </summary>
    public void SetMoveTo(Vector3 iScreenPos)
    {
        // Moves the origin from the bottom-left to the screen centre; on 1280x720, (640, 360)
        // becomes (0, 0).
        mMoveTo = new Vector3(iScreenPos.x - Screen.width / 2f, iScreenPos.y - Screen.height / 2f, 0);
    }

    void Update()
    {
        // Lerp clamps its factor, so MoveRate·deltaTime at or above 1 snaps straight to the
        // target.
        transform.localPosition = Vector3.Lerp(transform.localPosition, mMoveTo, MoveRate * Time.deltaTime);
    }
}
