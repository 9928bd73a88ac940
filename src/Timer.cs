using UnityEngine;

/// <summary>
/// The player's play clock: the seconds of play since it was last started, standing still while the game is paused.
/// </summary>
public class Timer : MonoBehaviour
{
    public float time;
    private bool running;

    public void startTime()
    {
        time = 0;
        running = true;
    }

    void Update()
    {
        if (running)
        {
            time += Time.deltaTime;
        }
    }
}
