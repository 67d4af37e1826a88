using UnityEngine;

/// <summary>
/// Keeps a windowed screen at the 16:9 the game is laid out for (the ratio WindowsScript keeps for
/// a full screen): when the window is resized, the height follows the width. A full screen is left
/// as it is.
/// </summary>
public class AspectRatioController : MonoBehaviour
{
    private const int ASPECT_W = 16;
    private const int ASPECT_H = 9;

    private void Update()
    {
        if (Screen.fullScreen)
        {
            return;
        }

        // For example a window 1280 wide is kept 720 high.
        int height = Screen.width * ASPECT_H / ASPECT_W;

        if (Screen.height != height)
        {
            Screen.SetResolution(Screen.width, height, false);
        }
    }
}
