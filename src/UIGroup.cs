/*
 * Shows or hides a list of child BaseUI elements together, passing each one the caller's instant
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGroup : BaseUI
{
    public List<BaseUI> _uis = new List<BaseUI>();


    public override void Show(bool instant = false)
    {
        // The group's own base Show always gets false, whatever instant is; only the children
        // receive the caller's flag.
        base.Show(false);

        for (int i = 0; i < _uis.Count; ++i)
        {
            _uis[i].Show(instant);
        }
    }

    public override void Hide(bool instant = false)
    {
        for (int i = 0; i < _uis.Count; ++i)
        {
            _uis[i].Hide(instant);
        }
    }

}
