using UnityEngine;

// "2D Camera" 의 화면 크기
public class Camera2D : MonoBehaviour
{
    public float GetScreenWidth()
    {
        // The whole screen size in pixels, not the camera viewport.
        return Screen.width;
    }

    public float GetScreenHeight()
    {
        return Screen.height;
    }
}
