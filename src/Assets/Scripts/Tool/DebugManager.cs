using UnityEngine;

/// <summary>
/// デバッグ表示用.
/// </summary>
public class DebugManager : MonoBehaviour
{
    /// <summary> 描画位置 </summary>
    public Rect Rect;

    /// <summary>
    /// 初期化.
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// Nothing is drawn here, so Rect has no effect yet.
    /// </summary>
    void OnGUI()
    {
    }
}
