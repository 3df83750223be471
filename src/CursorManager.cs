/*
 * Switches the cursor between free and visible, used for the main menu, and locked and hidden,
 * used in the Game state.
 */
using UnityEngine;

public static class CursorManager
{
    public static void ShowCursor()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public static void HideCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
}
