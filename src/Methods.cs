using System.Collections;
using UnityEngine;

/// <summary>
/// Small helpers the scenes share: sound and music that follow the player's settings, and mission loading.
/// </summary>
public static class Methods
{
    public static bool isSoundEnabled = PreferenceManager.getSoundStatus();
    public static bool isMusicEnabled = PreferenceManager.getMusicStatus();

    /// <summary>Starts the music unless it is off or already playing.</summary>
    public static void playMusic(AudioSource source)
    {
        if (isMusicEnabled && source != null && !source.isPlaying)
        {
            source.Play();
        }
    }

    public static void stopMusic(AudioSource source)
    {
        if (source != null)
        {
            source.Stop();
        }
    }

    public static void playSound(AudioSource source)
    {
        if (isSoundEnabled && source != null)
        {
            source.Play();
        }
    }

    /// <summary>Stops the game's clock (the pause panel, a lost mission); resumeGame starts it again.</summary>
    public static void pauseGame()
    {
        Time.timeScale = 0;
    }

    public static void resumeGame()
    {
        Time.timeScale = 1;
    }

    public static void UpdateText(TextMesh text, string value)
    {
        text.text = value;
    }

    public static LevelData loadAndGetLevelData(int episode, int level)
    {
        return LevelDataLoader.Instance.getLevelData(episode, level);
    }

    /// <summary>Where value lies between min and max, 0 at min and 1 at max; 0 when min equals max.</summary>
    public static float getPercentage(float min, float max, float value)
    {
        if (max == min)
        {
            return 0;
        }
        return (value - min) / (max - min);
    }

    /// <summary>The game is paused while its clock stands still (the pause panel, a lost mission).</summary>
    public static bool isPaused()
    {
        return Time.timeScale == 0;
    }

    /// <summary>Waits, frame by frame, while the game is paused; a coroutine yields it to go on only in play.</summary>
    public static IEnumerator _sync(MonoBehaviour owner)
    {
        while (isPaused())
        {
            yield return null;
        }
    }

    /// <summary>A whole number from min to max, both included.</summary>
    public static int getRandomNumber(int min, int max)
    {
        return Random.Range(min, max + 1);
    }

    public static int calculateSum(int[] values)
    {
        int sum = 0;
        foreach (int value in values)
        {
            sum += value;
        }
        return sum;
    }

    public static void stopSound(AudioSource source)
    {
        stopMusic(source);
    }

    /// <summary>Plays the sound of a pooled sound object; nothing when there is none.</summary>
    public static void playPoolSound(GameObject sound)
    {
        if (sound != null)
        {
            playSound(sound.GetComponent<AudioSource>());
        }
    }
}
