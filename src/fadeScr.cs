/*
 * Consumes every touch so input beneath this fade is blocked.
 */
using DG.Tweening;
using UnityEngine;

public class fadeScr : InputBase
{
    public override bool OnTouchDown(Vector2 point)
    {
        return true;
    }
}
