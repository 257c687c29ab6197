using UnityEngine;

public static class UiUtil
{
    /// <summary>
    ///     Check if the position is currently on screen.
    /// </summary>
    /// <returns>True if onscreen, false if offscreen.</returns>
    /// <param name="position">Position to check if onscreen.</param>
    public static bool IsScreenPointOnScreen(Vector3 position)
    {
        return IsOnScreen (Camera.main.ScreenToViewportPoint (position));
    }

    /// <summary>
    ///     Check if the given viewport position is on screen.
    /// </summary>
    /// <returns>True if onscreen, false if offscreen.</returns>
    /// <param name="position">Viewport space position to check if onscreen.</param>
    private static bool IsOnScreen(Vector3 position)
    {
        // The limits are strict, so points exactly on the screen edge count as off screen.
        return position.x > 0f && position.x < 1f && position.y > 0f && position.y < 1f;
    }
}
