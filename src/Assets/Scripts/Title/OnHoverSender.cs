/*
 * Forwards NGUI hover and click events for one menu row, identified by Index, to the CommandUI
 * that owns it.
 */
using UnityEngine;

public class OnHoverSender : MonoBehaviour
{
    public CommandUI Parent;
    public int Index;

	void OnHover(bool isOver)
    {
        if (Parent)
        {
            Parent.LightTargetIcons(Index, isOver);
        }

        // Target icons light on both enter and leave, but only entering plays the hover sound and
        // moves the selection.
        if (!isOver) {
            return;
        }

		Singleton<SoundPlayer>.instance.playSE("se_sys_cursor_hover",0.5f);
        Parent.OnHover(Index);
    }

    void OnClick()
    {
        Parent.OnClick();
    }
}
