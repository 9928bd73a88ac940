/*
 * Runs the startup sign-in flow. Start sends a device-based login request and keeps a dotted
 * loading label animating while requests are pending. The server's status code then picks the
 * path. Success loads the weapon list and switches to the loading scene. A force-update code shows
 * the update screen and keeps the server's message as the store URL. An unknown user starts Play
 * Games sign-in. Anything else shows the network error screen. After sign-in, OnGUI draws an
 * editable gang-name field; registration sends the Play Games user id with that name, and a
 * successful registration also goes on to the weapon load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;

public class LoginSceneController : MonoBehaviour
{
    /// <summary>
    /// Base text for LoadingAnim, which appends one to three dots to it; each stage swaps it
    /// ("Loading Data", "Signing In", "Registering") and the change shows within a second.
    /// </summary>
    private string message = "Connecting";
    public TextMesh loading;
    public TextMesh loginEmail;
    public TextMesh loginPassword;
    public TextMesh loginErrorMessage;

    public TextMesh registerEmail;
    public TextMesh registerPassword;

    public TextMesh registerGangName;

    public TextMesh registerationError;

    /// <summary>
    /// Only TextEntered writes these; unlike email and gang name, the password values are kept here
    /// and never put into a TextMesh.
    /// </summary>
    private string loginPasswordValue = string.Empty;
    private string registerPasswordValue = string.Empty;

    public enum LoginScreenInputType
    {
        NONE,
        LOGIN_EMAIL,
        LOGIN_PASSWORD,
        REGISTRATION_EMAIL,
        REGISTRATION_PASSWORD,
        REGISTRATION_GANG
    }

    private TouchScreenKeyboard keyboard;
    /// <summary>
    /// Records which field the open keyboard is filling; TextEntered routes the typed text by it
    /// and then resets it to NONE.
    /// </summary>
    private LoginScreenInputType currentInputType;
    /// <summary>
    /// Label that LoadingAnim writes to; null pauses the dots without stopping the coroutine, and
    /// RegisterFinalize points it back at loading.
    /// </summary>
    private TextMesh textToAnimate;

    public AnimateTweenUsingPositionArray loadingScreen;
    public AnimateTweenUsingPositionArray loginScreen;
    public AnimateTweenUsingPositionArray registerScreen;

    /// <summary>
    /// Pixel font size for the gang-name field, set in Start from the screen width: a 1080-wide
    /// screen with fontSize 0.05 gives (int)54.0 = 54.
    /// </summary>
    private int _fontSize = 1;
    public float fontSize = 1.0f;
    /// <summary>
    /// Given as fractions of the screen; OnGUI converts it into pixels in _gangNameInputTxtbox
    /// every frame.
    /// </summary>
    public Rect gangNameInputTxtbox;
    /// <summary>
    /// Gates drawing of the gang-name field in OnGUI; it is set in tween completion callbacks, so
    /// the field appears only once the register screen has arrived.
    /// </summary>
    private bool openKeyBoard = false;
    private Rect _gangNameInputTxtbox;
    /// <summary>
    /// ForceUpdate overwrites this with the server's message, and GameUpdatePressed opens whatever
    /// value it holds then.
    /// </summary>
    private string marketURL = "market://details?id=com.example.mech.robotwar";

    /// <summary>
    /// Starts as a placeholder, is replaced by the Play Games display name after sign-in, and is
    /// edited live through GUI.TextField; RegisterFinalize trims it before sending.
    /// </summary>
    private string textFieldGangName = "Gang Name";

    public AnimateTweenUsingPositionArray ForceUpdateScreen;
    public AnimateTweenUsingPositionArray NetworkErrorScreen;

    /// <summary>
    /// Set once the device login succeeds, so a retry after a failed weapons request repeats only
    /// that request instead of logging in again.
    /// </summary>
    private bool isLoggedIn;

    void Start()
    {
        ServerLoginCall();
        textToAnimate = loading;
        StartCoroutine("LoadingAnim");
        loadingScreen.MoveToPostion(1);
        // Cast truncates, so a small fontSize on a narrow screen can yield 0.
        _fontSize = (int) (Screen.width * fontSize);
    }

    /// <summary>
    /// Each outcome logs its own analytics design event after its handler runs, so the events
    /// record which path the splash took.
    /// </summary>
    private void ServerLoginCall()
    {
        SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:LoadingStart");
        // A null IMEI would make the Equals call below throw, so it is replaced with an empty
        // string first; either way the request builders then read an empty string.
        if (ServerConstants.IMEI_VALUE == null)
        {
            ServerConstants.IMEI_VALUE = string.Empty;
        }

        if (ServerConstants.IMEI_VALUE.Equals("testimei"))
        {
            ServerConstants.IMEI_VALUE = string.Empty;
        }

        ServerCallHandler.LoginIMEI(this, (code, message) =>
        {
            switch (code)
            {
                case ServerConstants.ResponceStatusCodes.Success:
                    ServerCallHandler.PrintMessageInLog("Login Success: " + message);
                    ServerLoginSuccess(message);
                    SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:LoadingStart:LoadingEnd");
                    break;
                case ServerConstants.ResponceStatusCodes.ForceUpdateBuild:
                    ServerCallHandler.PrintMessageInLog("Force Update: " + message);
                    ForceUpdate(message);
                    SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:LoadingStart:ForceUpdate");
                    break;
                // A device the server does not know goes straight into Play Games sign-in, which
                // leads on to registration.
                case ServerConstants.ResponceStatusCodes.UserDoesNotExist:
                    ServerCallHandler.PrintMessageInLog("Login Failed: " + message);
                    ServerLoginFailed(message);
                    SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:LoadingStart:LoadingFailed");
                    break;
                default:
                    ServerCallHandler.PrintMessageInLog("Network error: " + message);
                    NetworkError(message);
                    SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:LoadingStart:NetworkError");
                    break;
            }
        });
    }

    /// <summary>
    /// Fires the pending upgrade request with an empty callback, so its outcome is not acted on
    /// here.
    /// </summary>
    public void PostPendingUpdates()
    {
        if (ItemUpgradeManager.getIsUpgradePending())
        {
            ItemUpgradeManager.UpgradeItems(this, (ServerConstants.ResponceStatusCodes code, string msg) => { });
        }
    }

    /// <summary>
    /// No case handles UserDoesNotExist here, so that code, like any other unlisted one, falls to
    /// the network error screen.
    /// </summary>
    private void ServerGetWeaponsCall()
    {
        message = "Loading Data";
        ServerCallHandler.PrintMessageInLog("****************************************************");
	    ServerCallHandler.GetWeapons(this, (code, msg) =>
        {
            switch (code)
            {
                case ServerConstants.ResponceStatusCodes.Success:
                    ServerCallHandler.PrintMessageInLog("Weapons Success: " + msg);
                    WeaponsLoadedSuccess();
                    break;
                case ServerConstants.ResponceStatusCodes.ForceUpdateBuild:
                    ForceUpdate(msg);
                    break;
                default:
                    ServerCallHandler.PrintMessageInLog("Network error: " + msg);
                    NetworkError(msg);
                    break;
            }
        });
    }

    /// <summary>
    /// The gang name is checked locally first, so an invalid name never reaches the server and goes
    /// straight back to the register screen.
    /// </summary>
    private void ServerRegisterCall(string email, string gangName)
    {
        if (ServerConstants.ValidateGangName(gangName))
        {
            ServerCallHandler.RegisterUser(this, email, gangName, (code, message) =>
            {
                switch (code)
                {
                    case ServerConstants.ResponceStatusCodes.Success:
                        ServerCallHandler.PrintMessageInLog("Register Success: " + message);
                        RegisterionSuccess();
                        break;
                    // The reason text passed here is not shown; the duplicate-email branch of
                    // RegisterionFailed uses its own fixed message.
                    case ServerConstants.ResponceStatusCodes.DuplicateEmail:
                        ServerCallHandler.PrintMessageInLog("Register Failed: " + message);
                        RegisterionFailed("Email Already Exists", true);
                        break;
                    case ServerConstants.ResponceStatusCodes.DuplicateValues_EMAIL_IMEI_NAME:
                        ServerCallHandler.PrintMessageInLog("Register Failed: " + message);
                        RegisterionFailed("Gang Name already exists.", false, true);
                        break;
                    default:
                        ServerCallHandler.PrintMessageInLog("Network error: " + message);
                        RegisterionFailed("Connection error\nplease retry.");
                        break;
                }
            });
        }
        else
        {
            ServerCallHandler.PrintMessageInLog("Register Failed: Invalid Gang Name");
            RegisterionFailed("Gang Name is invalid.", false, true);
        }
    }

    /// <summary>
    /// The loading screen goes to position 2 while the error screen comes to 1;
    /// GameConnectionRetryPressed reverses both moves.
    /// </summary>
    private void NetworkError(string message)
    {
        NetworkErrorScreen.MoveToPostion(1);
        loadingScreen.MoveToPostion(2);
    }


    /// <summary>
    /// The flag is set before the weapons request so that, if that request fails, a retry skips the
    /// login call.
    /// </summary>
    private void ServerLoginSuccess(string msg)
    {
        isLoggedIn = true;
        ServerGetWeaponsCall();
    }

    /// <summary>
    /// The server's message is used as the store URL that the update button opens.
    /// </summary>
    private void ForceUpdate(string message)
    {
        marketURL = message;
        loadingScreen.MoveToPostion(2);
        ForceUpdateScreen.MoveToPostion(1);
    }

    private void ServerLoginFailed(string message)
    {
        UserLoginPressed();
    }

    /// <summary>
    /// Purchases are restored only when the flag is set, and the flag is cleared first, so one
    /// successful load triggers one restore.
    /// </summary>
    private void WeaponsLoadedSuccess()
    {
        if (InAppHandler.ShouldQueryInventory)
        {
            InAppHandler.ShouldQueryInventory = false;
            InAppHandler.RestorePurchases();
        }
        ServerCallHandler.PrintMessageInLog("Loading menu");
        // Target is static, so the value set here outlives this scene's objects when LoadLevel
        // replaces the scene.
        SwitchScreenScript.Target = "EnvironmentLoader";
        Application.LoadLevel("LoadingScene");
    }


    /// <summary>
    /// Cycles message + ".", "..", "..." at one second each, rereading message every step; with
    /// message "Signing In" the label shows "Signing In." then "Signing In.." then "Signing In...".
    /// The loop never exits, so the coroutine runs for as long as this object lives.
    /// </summary>
    IEnumerator LoadingAnim()
    {
        while (true)
        {
            if (textToAnimate != null)
            {
                textToAnimate.text = message + ".";
                yield return new WaitForSeconds(1f);
            }
            else
            {
                // With no label to write, it yields a single frame per step, so the loop keeps
                // polling until textToAnimate is set again.
                yield return null;
            }

            if (textToAnimate != null)
            {
                textToAnimate.text = message + "..";
                yield return new WaitForSeconds(1f);
            }
            else
            {
                yield return null;
            }

            if (textToAnimate != null)
            {
                textToAnimate.text = message + "...";
                yield return new WaitForSeconds(1f);
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Hides the login error and the login screen and brings up the loading screen before
    /// authenticating; the callback then sends control to the success or failure handler.
    /// </summary>
    private void UserLoginPressed()
    {
        message = "Signing In";
        loginErrorMessage.gameObject.SetActive(false);
        loadingScreen.MoveToPostion(1);
        loginScreen.MoveToPostion(0);
        Social.localUser.Authenticate((success) =>
        {
            if (success)
                UserLoginSuccess();
            else
                UserLoginFaliure();
        });
    }


    /// <summary>
    /// Prefills the gang-name field with the Play Games display name, then enables the field only
    /// when the register screen's tween finishes.
    /// </summary>
    private void UserLoginSuccess()
    {
        textFieldGangName = PlayGamesPlatform.Instance.GetUserDisplayName();
        loadingScreen.MoveToPostion(2);
        registerScreen.MoveToPostion(1, false, 0f, () =>
        {
            openKeyBoard = true;
        });
        loginErrorMessage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends the player back to the login screen to try signing in again.
    /// </summary>
    private void UserLoginFaliure()
    {
        loadingScreen.MoveToPostion(2);
        loginScreen.MoveToPostion(1);
    }

    /// <summary>
    /// Sets loading.text directly so "Registering" appears at once instead of on the animation's
    /// next tick. It also resets textToAnimate because the gang-name failure path nulls it. The
    /// Play Games user id is passed in the email parameter.
    /// </summary>
    private void RegisterFinalize()
    {
        registerScreen.MoveToPostion(0);
        openKeyBoard = false;
        loadingScreen.MoveToPostion(1);
        message = "Registering";
        textToAnimate = loading;
        loading.text = message;
        registerationError.gameObject.SetActive(false);        
        ServerRegisterCall(PlayGamesPlatform.Instance.GetUserId(), textFieldGangName.Trim());
    }

    private void RegisterionSuccess()
    {
        ServerGetWeaponsCall();
    }

    /// <summary>
    /// Every branch ends by moving the loading screen to position 2. The duplicate-email branch
    /// shows a fixed message instead of reason, returns to the login screen and signs out of Play
    /// Games. The other two branches reopen the register screen with reason shown and re-enable the
    /// gang-name field after its tween.
    /// </summary>
    private void RegisterionFailed(string reason, bool invalidEmail = false, bool invalidGangName = false)
    {
        if (invalidEmail)
        {
            loginErrorMessage.gameObject.SetActive(true);
            loginErrorMessage.text = "Email address already registered, please use another one.";
            loginScreen.MoveToPostion(1);
            PlayGamesPlatform.Instance.SignOut();
        }
        else if (invalidGangName)
        {
            // Nulls textToAnimate, stopping the dots on the loading label until RegisterFinalize
            // restores it.
            textToAnimate = null;
            registerationError.text = reason;
            registerScreen.MoveToPostion(1, false, 0f, () =>
            {
                openKeyBoard = true;
            });
            registerationError.gameObject.SetActive(true);
        }
        else
        {
            registerScreen.MoveToPostion(1, false, 0f, () =>
            {
                openKeyBoard = true;
            });
            registerationError.text = reason;
            registerationError.gameObject.SetActive(true);
        }
        loadingScreen.MoveToPostion(2);
    }

    /// <summary>
    /// Each of these keyboard openers records its input type before opening, with the string
    /// argument as the keyboard's initial text; TextEntered later uses the recorded type to route
    /// the result.
    /// </summary>
    private void EnterEmailKeyboard()
    {
        currentInputType = LoginScreenInputType.LOGIN_EMAIL;
        keyboard = TouchScreenKeyboard.Open("abc@123.com", TouchScreenKeyboardType.EmailAddress);
        keyboard.active = true;
    }

    private void EnterPassKeyboard()
    {
        currentInputType = LoginScreenInputType.LOGIN_PASSWORD;
        keyboard = TouchScreenKeyboard.Open("testPass");
        keyboard.active = true;
    }

    private void EnterEmailKeyboardRegister()
    {
        currentInputType = LoginScreenInputType.REGISTRATION_EMAIL;
        keyboard = TouchScreenKeyboard.Open("abc@123.com", TouchScreenKeyboardType.EmailAddress);
        keyboard.active = true;
    }

    private void EnterPassKeyboardRegister()
    {
        currentInputType = LoginScreenInputType.REGISTRATION_PASSWORD;
        keyboard = TouchScreenKeyboard.Open("testPass");
        keyboard.active = true;
    }

    private void EntreGangNameRegister()
    {
        currentInputType = LoginScreenInputType.REGISTRATION_GANG;
        keyboard = TouchScreenKeyboard.Open("Test Gang");
        keyboard.active = true;
    }

    /// <summary>
    /// The field is laid out and drawn every frame while openKeyBoard is set, and the edited string
    /// is stored back into textFieldGangName each time.
    /// </summary>
    void OnGUI()
    {

        if (openKeyBoard)
        {

            // Converts fractions to pixels: x = 0.25 on an 800-pixel-wide screen gives 200.
            _gangNameInputTxtbox.x = gangNameInputTxtbox.x * Screen.width;
            _gangNameInputTxtbox.width = gangNameInputTxtbox.width * Screen.width;
            _gangNameInputTxtbox.y = gangNameInputTxtbox.y * Screen.height;
            _gangNameInputTxtbox.height = gangNameInputTxtbox.height * Screen.height;

            // Sets the shared skin's textField style, so every GUI.TextField using this skin gets
            // this size and alignment.
            GUI.skin.textField.fontSize = _fontSize;
            GUI.skin.textField.alignment = TextAnchor.MiddleCenter;
            textFieldGangName = GUI.TextField(_gangNameInputTxtbox, textFieldGangName);

        }
    }

    private void TextEntered(string txt)
    {
        print(txt);
        switch (currentInputType)
        {
            case LoginScreenInputType.LOGIN_EMAIL:
                loginEmail.text = txt;
                break;
            case LoginScreenInputType.LOGIN_PASSWORD:
                loginPasswordValue = txt;
                break;
            case LoginScreenInputType.REGISTRATION_EMAIL:
                registerEmail.text = txt;
                break;
            case LoginScreenInputType.REGISTRATION_PASSWORD:
                registerPasswordValue = txt;
                break;
            case LoginScreenInputType.REGISTRATION_GANG:
                registerGangName.text = txt;
                break;
            default:
                break;
        }

        // Resetting to NONE means a later call with no new keyboard falls to the default case and
        // changes nothing.
        currentInputType = LoginScreenInputType.NONE;
    }

    private void GameUpdatePressed()
    {
        ServerCallHandler.PrintMessageInLog("URL is " + marketURL);
        Application.OpenURL(marketURL);
    }

    /// <summary>
    /// Repeats whichever request failed, chosen by isLoggedIn, then swaps the error screen out for
    /// the loading screen.
    /// </summary>
    private void GameConnectionRetryPressed()
    {
        if (isLoggedIn)
        {
            ServerGetWeaponsCall();
        }
        else
        {
            ServerLoginCall();
        }
        NetworkErrorScreen.MoveToPostion(0);
        loadingScreen.MoveToPostion(1);
    }
}
