/*
 * Runs the welcome step before play. On start it shows the options button and logs a "Welcome"
 * design event, and while enabled it listens to the main menu's play and level-1 events. Pressing
 * play logs an event, shows PlayEnforcer and types a message into its first empty TextMesh one
 * character at a time. Pressing level 1 logs another event and hides PlayEnforcer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tank3DBeforePlayTutorial : MonoBehaviour {

    public Transform OptionsButton;

    public Transform PlayEnforcer;

	void Start () {
        OptionsButton.gameObject.SetActive(true);
        SingeltonBase<GAManager>.Instance.LogDesignEvent( "Welcome");
	}

    void OnEnable()
    {
        MainMenu.OnPlayPressed += OnPlayPressed;
        MainMenu.OnLevel1Pressed += OnToGamePlayPressed;
        // The static flag is set to true on every enable, is not cleared anywhere in this class,
        // and outlives this object.
        GoToGameplay = true;
    }

    void OnDisable()
    {
        MainMenu.OnPlayPressed -= OnPlayPressed;
        MainMenu.OnLevel1Pressed  -= OnToGamePlayPressed;
    }

    void Update () {
	}
    void OnPlayPressed()
    {
        SingeltonBase<GAManager>.Instance.LogDesignEvent( "Welcome:Play");
        ActivateObject(PlayEnforcer, "Lets get familiar with what we have!", 56);
    }
    void ActivateObject(Transform objectToActivate, string str, int width){
        objectToActivate.gameObject.SetActive(true);

        TextMesh[] texts = objectToActivate.GetComponentsInChildren<TextMesh>();
        foreach (TextMesh text in texts) {
            // Only the first child TextMesh with empty text gets the message, and if none is empty
            // nothing is typed.
            if (text.text.Equals(string.Empty)) {
                SetText(text, str, width);
                break;
            }
        }
    }

    void SetText (TextMesh text, string str, int width) {
        // The message is passed through Constants.ResolveTextSize with the given width, then typed
        // at 28 characters per second.
        StartCoroutine(AnimateText(text, Constants.ResolveTextSize(str, width), 28));
    }

    IEnumerator AnimateText(TextMesh text, string str, int speed){
        // Shows a growing prefix ("L", "Le", "Let", and so on) and waits 1/speed seconds after
        // each one.
        for (int i = 1; i <= str.Length; i++) {
            text.text = str.Substring(0, i);
            yield return new WaitForSeconds(1.0f / speed);
        }
    }

    void OnToGamePlayPressed()
    {
        SingeltonBase<GAManager>.Instance.LogDesignEvent( "Welcome:Play:Battle");
        PlayEnforcer.gameObject.SetActive(false);
    }


    public static bool GoToGameplay = false;
}
