/*
 * Runs a scripted tutorial that teaches driving, turret aiming, firing and zooming by reacting to
 * encounter, zoom-change and shield-pickup events and switching hint objects on and off. At each
 * step it sets the static Halt flags to lock or free movement and rotation. Start shows the
 * joystick hint, and encounter 0 teaches turret swiping against Tank1. OnTargetAchieved and
 * WaitTankKill then allow firing and resume the path after each kill. Encounter 2 opens the zoom
 * lesson, which leads on to Tank2 and then Tank3. All on-screen text goes through SetText, which
 * replaces any typewriter animation still running.
 */
using System.Collections;
using UnityEngine;

public class Tank3DGamePlayTutorial : MonoBehaviour {
    public Transform ButtonFire;
    public Transform ButtonZoom;
    public Transform ButtonPause;

    public Transform Tank1;
    public Transform Tank2;
    public Transform Tank3;

    public Transform TankEncounter1;
    public Transform TankEncounter2;
    public Transform TankEncounter3;
    public Transform TankEncounter0;
    /// <summary>
    /// Static so other scripts can read them without a reference; they outlive this object, which
    /// is why OnDisable clears them.
    /// </summary>
    public static bool HaltMovement, HaltRotation, HaltLeftRotation, HaltTurretRotation, HaltRightRotation, HaltTurning;
    public Transform ArrowAnimator;
    /// <summary>
    /// Shown only during the swipe-to-aim steps and hidden again once a target is reached or
    /// bypassed.
    /// </summary>
    public Tank3DTurretRotationMonitor TurretMonitor;
    public TextMesh TutorialText;
    public Transform FireButton, ZoomButton, Left, Right, JoystickPressArrow, ZoomArrow, TutorialPanel;
    public GameObject firingButtonHud;
    public GameObject firingButtonArrow;
    public bool designCheck;
    public GameObject ScreenSwipeAlpha;
    /// <summary>
    /// Latches true at the end of the zoom lesson, after which every later OnZoomChanged call
    /// returns at once.
    /// </summary>
    bool ZoomDone;
    /// <summary>
    /// Subscriptions are added here and removed in OnDisable, so handlers run only while this
    /// component is enabled.
    /// </summary>
    void OnEnable() {
        Tank3DEncounter.OnTankEncounter += OnTankEncounter;
        CameraEffects.OnZoomChanged += OnZoomChanged;
        PowerUpManager.OnShiledPickedEvent+= OnShieldPicked;
    }

    /// <summary>
    /// Starts the routine by name, so it could also be stopped by that name; it only replaces the
    /// tutorial text.
    /// </summary>
    public void OnShieldPicked() {
        StartCoroutine("PowerUpRoutine");
    }

    IEnumerator PowerUpRoutine() {
        SetText("You just picked a Shield. Power Ups appear time to time to take on stronger enemy units. Continue moving forward.");
        yield return new WaitForSeconds(1f);

    }
    void OnDisable() {
        Tank3DEncounter.OnTankEncounter -= OnTankEncounter;
        CameraEffects.OnZoomChanged -= OnZoomChanged;
        PowerUpManager.OnShiledPickedEvent-= OnShieldPicked;
        HaltMovement = false;
        HaltTurning = false;
        HaltRotation = false;
        HaltLeftRotation = false;
        HaltTurretRotation = false;
        HaltRightRotation = false;
    }
    /// <summary>
    /// Locks turning and all rotation but leaves HaltMovement false, so the first step allows
    /// driving only.
    /// </summary>
    IEnumerator Start() {
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Tutorial:start");
        ZoomButton.gameObject.SetActive(false);
        if (firingButtonHud != null) {
            firingButtonHud.SetActive(false);
        }
        if (firingButtonArrow != null) {
            firingButtonArrow.SetActive(false);
        }
        HaltTurning = true;
        HaltRightRotation = true;
        HaltLeftRotation = true;
        HaltRotation = true;
        TutorialText.text = string.Empty;
        // The panel is raised 300 units and then tweened down 300 over one second, so it slides
        // back to exactly its scene position.
        TutorialPanel.localPosition += Vector3.up * 300;
        yield return new WaitForSeconds(1f);
        LeanTween.moveLocalY(TutorialPanel.gameObject, TutorialPanel.localPosition.y - 300, 1f);
        yield return new WaitForSeconds(1f);
        SetText("Use Joystick to maneuvre robot along the arrow trail");
        ButtonFire.gameObject.SetActive(false);
        ButtonZoom.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        JoystickPressArrow.gameObject.SetActive(true);
        StartCoroutine(MoveJoystick());
    }

    /// <summary>
    /// Repeats the press-and-push hint every 2.5 s until encounter 0 deactivates
    /// JoystickPressArrow, which ends the loop at its next check.
    /// </summary>
    IEnumerator MoveJoystick() {
        while (JoystickPressArrow.gameObject.activeSelf) {

            // The chained tweens take 0.5 + 1.5 + 0.5 = 2.5 s, matching the wait below, so each
            // cycle finishes before the arrow is snapped back down 90 units.
            LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() => {
                LeanTween.moveLocalY(JoystickPressArrow.gameObject, JoystickPressArrow.transform.localPosition.y + 90, 1.5f).setOnComplete(() => {
                    LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one, 0.5f);
                });

            });


            yield return new WaitForSeconds(2.5f);
            JoystickPressArrow.transform.localPosition = new Vector3(JoystickPressArrow.transform.localPosition.x, JoystickPressArrow.transform.localPosition.y - 90, JoystickPressArrow.transform.localPosition.z);

        }
    }

    /// <summary>
    /// Animates the Left hint first and then the Right hint; whichever is inactive when its loop is
    /// reached is skipped entirely.
    /// </summary>
    IEnumerator TurnJoystick() {
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Tutorial:step1");
        // Each cycle shrinks Left, slides it 120 units left, restores its scale, then after 2.5 s
        // shifts it back by 120 to the starting point.
        while (Left.gameObject.activeSelf) {

            LeanTween.scale(Left.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() => {
                LeanTween.moveLocalX(Left.gameObject, Left.transform.localPosition.x - 120, 1.5f).setOnComplete(() => {
                    LeanTween.scale(Left.gameObject, Vector2.one, 0.5f);
                });
            });

            yield return new WaitForSeconds(2.5f);
            Left.transform.localPosition = new Vector3(Left.transform.localPosition.x + 120, Left.transform.localPosition.y, Left.transform.localPosition.z);
        }
        // Here the cycle is 2 s, shorter than the 0.5 + 1.5 s tween chain needs to settle, so the
        // tween is cancelled before the 120-unit reset.
        while (Right.gameObject.activeSelf) {
            LeanTween.scale(Right.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() => {
                LeanTween.moveLocalX(Right.gameObject, Right.transform.localPosition.x + 120, 1.5f);
            });
            yield return new WaitForSeconds(2f);
            LeanTween.cancel(Right.gameObject);
            Right.transform.localPosition = new Vector3(Right.transform.localPosition.x - 120, Right.transform.localPosition.y, Right.transform.localPosition.z);
        }
        // Restores the Right hint's scale over one second after its loop ends, since the loop can
        // stop while it is still shrunk to 0.7.
        LeanTween.scale(Right.gameObject, Vector2.one, 1);

        yield return new WaitForSeconds(1f);

    }
    void Update() {
    }
    /// <summary>
    /// Ids 0 to 2 each start one tutorial stage, and any other id, including 3, changes nothing.
    /// </summary>
    void OnTankEncounter(int id) {

        // Stops driving but frees turning and right rotation, hides the joystick hint, shows the
        // Right swipe hint and points the aim helper at Tank1.
        if (id == 0) {
            HaltMovement = true;
            HaltRotation = false;
            HaltTurning = false;
            HaltLeftRotation = true;
            TankEncounter0.gameObject.SetActive(false);
            TurretMonitor.gameObject.SetActive(true);
            JoystickPressArrow.gameObject.SetActive(false);
            HaltRightRotation = false;
            SetText("Swipe across screen and HOLD to rotate turret around and target enemy robots");
            Right.gameObject.SetActive(true);
            StartCoroutine(TurnJoystick());
            FindObjectOfType<TurretAimScript>().TargetTank(Tank1);
            
        }
        // Skips the swipe lesson only while Tank1 still has health above zero; if Tank1 is already
        // dead or gone, the running WaitTankKill continues the tutorial instead.
        if (id == 1) {
            TankEncounter1.gameObject.SetActive(false);
            HealthController hc = Tank1 ? Tank1.GetComponentInChildren<HealthController>() : null;
            if (hc != null) {
                if (Tank1 && Tank1.GetComponentInChildren<HealthController>().health > 0) {
                    ByPassLeftRightTurret();
                }
            }
        }
        // Shows the zoom button and starts the left-swipe lesson that leads to the zoom steps.
        if (id == 2) {
            ButtonZoom.gameObject.SetActive(true);
            TankEncounter2.gameObject.SetActive(false);
            IntroduceZoom();
        }
        if (id == 3) {
        }
    }

    /// <summary>
    /// Called when the camera reports zoom-in; it hides the zoom prompts, aims at Tank2 and
    /// restarts the joystick hint animation.
    /// </summary>
    void OnTank2() {
        ZoomButton.gameObject.SetActive(false);
        ButtonZoom.gameObject.SetActive(false);

        ZoomArrow.gameObject.SetActive(false);
        FindObjectOfType<TurretAimScript>().TargetTank(Tank2);
        HaltMovement = true;
        HaltRotation = false;
        HaltRightRotation = false;
        HaltLeftRotation = false;
        TankEncounter0.gameObject.SetActive(false);
        TurretMonitor.gameObject.SetActive(true);
        JoystickPressArrow.gameObject.SetActive(false);
        SetText("Swipe joystick to the left to rotate turret");
        StartCoroutine(TurnJoystick());

        TankEncounter1.gameObject.SetActive(true);
        FindObjectOfType<TurretAimScript>().TargetTank(Tank2);
    }


    /// <summary>
    /// Swaps the Left hint for the Right hint, which then bobs 20 units side to side in a ping-pong
    /// loop.
    /// </summary>
    void OnLeftDone() {
        Left.gameObject.SetActive(false);
        Right.gameObject.SetActive(true);
        LeanTween.moveLocal(Right.gameObject, Right.localPosition + Vector3.right * 20, .5f).setLoopPingPong();
        SetText("Swipe screen rightwards to rotate turret to its right");
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Welcome:Play:Battle:Joystick");
    }

    /// <summary>
    /// Finishes the Tank1 aiming lesson: turret rotation is locked, the fire button is shown and
    /// pulsed, and WaitTankKill(1) waits for the kill.
    /// </summary>
    void OnRightDone() {
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Tutorial:step2");
        Left.gameObject.SetActive(false);
        Right.gameObject.SetActive(false);
        ScreenSwipeAlpha.SetActive(false);
        TurretMonitor.gameObject.SetActive(false);
        if (Tank1) {
            Tank1.gameObject.SetActive(true);
        }

        StartCoroutine(WaitTankKill(1));

        ButtonFire.gameObject.SetActive(true);
        HaltTurretRotation = true;
        SetText("Hit fire button after aiming properly to eliminate enemy robot");
        FireButton.gameObject.SetActive(true);

        LeanTween.scale(FireButton.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
    }
    /// <summary>
    /// Finishes the Tank2 aiming lesson with steering, left and right rotation locked. The zoom
    /// arrow pulses mirrored between its scale and (-0.7, 0.7), and WaitTankKill(2) waits for
    /// Tank2.
    /// </summary>
    void OnRightDone2() {
        Left.gameObject.SetActive(false);
        Right.gameObject.SetActive(false);
        TurretMonitor.gameObject.SetActive(false);
        HaltRightRotation = false;
        if (Tank1) {
            Tank1.gameObject.SetActive(true);
        }
        StartCoroutine(WaitTankKill(2));
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Tutorial:step4");
        HaltRightRotation = true;
        HaltLeftRotation = true;
        HaltMovement = true;
        ButtonFire.gameObject.SetActive(true);
        ButtonZoom.gameObject.SetActive(true);
        ZoomArrow.gameObject.SetActive(true);
        LeanTween.scale(ZoomArrow.gameObject, new Vector2(-1, 1) * 0.7f, 0.5f).setLoopPingPong();
        SetText("Aim and hit fire button to eliminate enemy robot");

        LeanTween.scale(FireButton.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();




    }
    /// <summary>
    /// Same firing setup as OnRightDone but without locking turret rotation, used when the player
    /// reaches encounter 1 with Tank1 still alive.
    /// </summary>
    void ByPassLeftRightTurret() {
        Left.gameObject.SetActive(false);
        Right.gameObject.SetActive(false);
        TurretMonitor.gameObject.SetActive(false);
        HaltRightRotation = false;
        StartCoroutine(WaitTankKill(1));
        ButtonFire.gameObject.SetActive(true);
        SetText("Aim and hit fire button to eliminate enemy robot");
        FireButton.gameObject.SetActive(true);
        LeanTween.scale(FireButton.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
    }
    /// <summary>
    /// Polls the given tank's health and runs that stage's follow-up once health is no longer above
    /// zero or the tank object is destroyed. If no HealthController is found at the start, the
    /// follow-up never runs. Tank1, Tank2 or Tank3 must be assigned for its id.
    /// </summary>
    IEnumerator WaitTankKill(int id) {
        if (id == 1) {
            HealthController hc = Tank1.GetComponentInChildren<HealthController>();
            if (hc != null) {
                // Checks every 2 s; the Tank1 test is repeated in the loop so a destroyed tank
                // also ends the wait.
                while (Tank1 && Tank1.GetComponentInChildren<HealthController>().health > 0) {
                    yield return new WaitForSeconds(2);
                  
                }
                // After Tank1 dies this hides the fire prompt, arms encounter 2 and frees rotation
                // and movement through ContinuePath.
                FireButton.gameObject.SetActive(false);
                TankEncounter2.gameObject.SetActive(true);
                SingeltonBase<GAManager>.Instance.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + (1));
                HaltRotation = false;
                ContinuePath();
            }
        }
        if (id == 2) {
            HealthController hc = Tank2.GetComponentInChildren<HealthController>();
            if (hc != null) {
                // Checks every 0.1 s, so the zoom-out step follows the Tank2 kill with little
                // delay.
                while (Tank2 && Tank2.GetComponentInChildren<HealthController>().health > 0) {
                    yield return new WaitForSeconds(0.1f);

                }
                SingeltonBase<GAManager>.Instance.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + (1) + ":Zoom:" + "FireTank" + (2));
                TankEncounter2.gameObject.SetActive(false);

                ButtonZoom.gameObject.SetActive(true);
                // Calls the handler directly as a zoom-out, which runs the closing branch there if
                // ZoomDone is still false.
                OnZoomChanged(false);
                ZoomArrow.gameObject.SetActive(false);
            }
    }
     if (id == 3) {
            HealthController hc = Tank3.GetComponent<HealthController>();
            if (hc != null) {
                // Unlike ids 1 and 2, this looks for HealthController on Tank3 itself rather than
                // in its children; once the tank dies the tutorial text panel is hidden.
                while (Tank3 && Tank3.GetComponent<HealthController>().health > 0) {
                    yield return new WaitForSeconds(2);

                }
                SingeltonBase<GAManager>.Instance.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + (1) + ":Zoom:" + "FireTank" + (2) + ":" + "FireTank" + (3));
                SingeltonBase<GAManager>.Instance.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + (1) + ":Zoom:" + "FireTank" + (2) + ":" + "FireTank" + (3) + ":Result");
                ZoomArrow.gameObject.SetActive(false);
                FireButton.gameObject.SetActive(false);
                TutorialText.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    void ContinuePath() {
        SetText("Good Job! Continue following the arrow trail");
        HaltMovement = false;
    }

    void IntroduceZoom() {
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Tutorial:step3");

        HaltRightRotation = true;
        HaltLeftRotation = false;
        HaltMovement = true;

        Left.gameObject.SetActive(true);
        StartCoroutine(TurnJoystick());
        SetText("Great! now try targeting farther enemy robots by swiping left");
        FireButton.gameObject.SetActive(false);
        ButtonFire.gameObject.SetActive(false);
    }

    void IntroduceZoomOut() {
        ZoomArrow.gameObject.SetActive(true);
        LeanTween.scale(ZoomArrow.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
        SetText("Great! Now Hit Zoom button again to zoom out");
        FireButton.gameObject.SetActive(false);
        ButtonFire.gameObject.SetActive(true);
        ButtonZoom.gameObject.SetActive(true);
        ZoomButton.gameObject.SetActive(true);
    }
    void OnZoomChanged(bool isZoomed) {

        // Once ZoomDone is set, no zoom event can replay the Tank2 setup or restart the Tank3
        // watcher.
        if (ZoomDone) {
            return;
        }
        // Zoom-in starts the Tank2 stage and hides the zoom button so the same prompt is not
        // offered twice.
        if (isZoomed) {
            OnTank2();
            SingeltonBase<GAManager>.Instance.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + (1) + ":Zoom");
            ZoomButton.gameObject.SetActive(false);
  
        }
        // Zoomed-out branch: frees movement and rotation, starts the watcher for the third tank
        // and ends the zoom lesson.
        if (!isZoomed) {
            FireButton.gameObject.SetActive(false);
            HaltMovement = false;
            HaltRotation = false;
            ButtonFire.gameObject.SetActive(true);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("Tutorial:step5");
            Debug.LogError ("Tutorial:step5");
            SetText("Great Soldier! Now Eliminate the remaining robot as well by aiming and hiting Firing Button");
            TankEncounter3.gameObject.SetActive(false);
			StartCoroutine(WaitTankKill(3));
            ZoomArrow.gameObject.SetActive(false);
            ZoomButton.gameObject.SetActive(false);
            ZoomDone = true;
        }
    }

    /// <summary>
    /// Shows the firing HUD and a pulsing arrow, then hides only the arrow after 10 s; the HUD
    /// stays visible.
    /// </summary>
    void SHowFiringPanel() {
        if (firingButtonHud != null) {
            firingButtonHud.SetActive(true);
        }
        if (firingButtonArrow != null) {
            firingButtonArrow.SetActive(true);
            LeanTween.scale(firingButtonArrow.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
        }
        Invoke("hideFiringRoow", 10f);
    }
    void hideFiringRoow() {
        if (firingButtonArrow != null) {
            firingButtonArrow.SetActive(false);
        }
    }


    /// <summary>
    /// Tank1 locks all steering before OnRightDone, while Tank2 leaves left rotation free until
    /// OnRightDone2 locks it. Tank3 or any other transform does nothing.
    /// </summary>
    public void OnTargetAchieved(Transform tank) {
        if(tank == Tank1) {
            HaltMovement = true;
            HaltRotation = true;
            HaltLeftRotation = true;
            HaltRightRotation = true;
            OnRightDone();
        } else if (tank == Tank2) {
            HaltMovement = true;
            HaltRotation = true;
            HaltLeftRotation = false;
            OnRightDone2();
        } else if (tank == Tank3) {
        }
    }

 

    /// <summary>
    /// Holds the running AnimateText coroutine so SetText can stop it before starting a new one.
    /// </summary>
    IEnumerator routine;
    /// <summary>
    /// Stopping the previous routine first keeps two typewriter animations from writing to
    /// TutorialText in turn.
    /// </summary>
    void SetText(string text) {
        if (routine != null) {
            StopCoroutine(routine);
        }
        // Animates the string returned by Constants.ResolveTextSize at speed 80.
        routine = AnimateText(Constants.ResolveTextSize(text, 24), 80);
       
        StartCoroutine(routine);
    }

    /// <summary>
    /// Reveals the text one character at a time, starting with the first. At speed 80 each step
    /// waits 1/80 s (12.5 ms), but a wait never ends before the next frame. If the text is empty
    /// the loop never runs and TutorialText keeps its old value.
    /// </summary>
    IEnumerator AnimateText(string text, int speed) {
        int i = 1;
        while (i <= text.Length) {
            TutorialText.text = text.Substring(0, i++);
            yield return new WaitForSeconds(1 / (float)speed);
        }
    }
}
