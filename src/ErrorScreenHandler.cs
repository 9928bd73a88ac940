using System;
using UnityEngine;

/// <summary>
/// Popup with an error text and a retry button. ShowErrorScreen brings it on screen (slot 0 of the
/// AnimateTweenUsingPositionArray on the same object, or just SetActive without one); the retry button's
/// "OnRetryPressed" message takes it off screen (slot 1) and runs the retry given with the message.
/// </summary>
public class ErrorScreenHandler : MonoBehaviour
{
    public TextMesh messageText;

    private Action onRetry;

    public void ShowErrorScreen(string message, Action onRetry)
    {
        this.onRetry = onRetry;
        if (messageText != null)
        {
            messageText.text = message;
        }
        gameObject.SetActive(true);
        AnimateTweenUsingPositionArray tween = GetComponent<AnimateTweenUsingPositionArray>();
        if (tween != null)
        {
            tween.MoveToPostion(0);
        }
    }

    void OnRetryPressed()
    {
        Action retry = onRetry;
        onRetry = null;
        AnimateTweenUsingPositionArray tween = GetComponent<AnimateTweenUsingPositionArray>();
        if (tween != null)
        {
            tween.MoveToPostion(1, true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        if (retry != null)
        {
            retry();
        }
    }
}
