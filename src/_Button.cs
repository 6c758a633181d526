/*
 * Sets IsActive when the mouse is pressed over the collider and clears it on release.
 */
using UnityEngine;

public class _Button : MonoBehaviour
{
    public bool IsActive;

    void OnMouseDown()
    {
        IsActive = true;
    }
    void OnMouseUp()
    {
        IsActive = false;
    }
}
