/*
 * Drives the tank game's tutorials end to end through text commands, button presses and timed
 * waits, then checks the tutorial text, the static halt flags, the camera and which objects are
 * active. Every command or press is followed by a wait so the scene settles before anything is
 * read back. The first-mission tests load level 1 with Game.Level and chain Step, Aim and Kill.
 * The sniper dialog tests start through SniperLevel, which clears static Constants flags left by
 * earlier tests, and use Next to check that each dialog hands over to the following one.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>Runs the line, waits for the step's text to be typed out and returns it on one line.</summary>
    static string Step(string line, float wait = 2.5f)
    {
        Commands.Run(line);
        Game.Wait(wait);
        // Newlines become spaces so the wrapped panel text can be compared with single-line
        // strings.
        return Game.Get<TextMesh>("GameplayTutorial/TutorialPanel/TutorialText").text.Replace("\n", " ");
    }

    /// <summary>Swings the turret right until the aim locks on the step's tank (the step then holds it) and gives the
    /// next step's text.</summary>
    static string Aim()
    {
        // Seven seconds of full right stick give the turret time to reach the target before the
        // text is read. The stick is then released so the next step starts with no input.
        string text = Step("stick 1 0", 7);
        Commands.Run("stick 0 0");
        return text;
    }

    static void Kill(string enemy)
    {
        // One enemy is destroyed by three rounds, each a fire press followed by a hit command that
        // names a rocket clone and the enemy.
        for (int shot = 0; shot < 3; shot++)
        {
            Game.Press("FireButton", "OnClick");
            Commands.Run("hit GuidedRocket(Clone) " + enemy);
        }
    }

    /// <summary>
    /// This checks activeInHierarchy, so an object under an inactive parent also counts as not
    /// shown.
    /// </summary>
    static bool Shown(string name) { return Commands.Find(name).activeInHierarchy; }

    [Fact]
    public void FirstMissionTutorialAdvancesOnEachTriggerUntilTheThirdTankFalls()
    {
        // Each trigger, kill or zoom press moves the text on one step while HaltMovement and
        // HaltTurning switch. The fire button stays hidden until an aim step is reached.
        Game.Level(1, 3);
        Assert.Equal("Use Joystick to maneuvre robot along the arrow trail", Step("wait 0"));
        Assert.True(Tank3DGamePlayTutorial.HaltTurning);
        Assert.False(Shown("FireButton"));

        Assert.Equal("Swipe across screen and HOLD to rotate turret around and target enemy robots", Step("trigger PlayerTank TankEncounter0"));
        Assert.True(Tank3DGamePlayTutorial.HaltMovement);
        Assert.False(Tank3DGamePlayTutorial.HaltTurning);
        Assert.Equal("Hit fire button after aiming properly to eliminate enemy robot", Aim());
        Assert.True(Shown("FireButton"));

        Kill("Enemy1");
        Assert.Equal("Good Job! Continue following the arrow trail", Step("wait 2", 1.5f));
        Assert.False(Tank3DGamePlayTutorial.HaltMovement);
        // TankEncounter2 halts the tank again, and pressing zoom then moves the lesson on to
        // turning the turret left.
        Assert.Equal("Great! now try targeting farther enemy robots by swiping left", Step("trigger PlayerTank TankEncounter2"));
        Assert.True(Tank3DGamePlayTutorial.HaltMovement);
        Assert.Equal("Swipe joystick to the left to rotate turret", Step("press ZoomButton OnClick"));
        Assert.Equal("Aim and hit fire button to eliminate enemy robot", Aim());
        Assert.True(Shown("FireButton"));

        Kill("Enemy2");
        Assert.Equal("Great Soldier! Now Eliminate the remaining robot as well by aiming and hiting Firing Button", Step("wait 0"));
        Assert.False(Tank3DGamePlayTutorial.HaltMovement);
        Assert.True(Shown("FireButton"));
        // The zoom lesson is over: zooming out and in again leaves the last step as it is.
        Step("press ZoomButton OnClick");
        Assert.Equal("Great Soldier! Now Eliminate the remaining robot as well by aiming and hiting Firing Button", Step("press ZoomButton OnClick"));
        Assert.False(Tank3DGamePlayTutorial.HaltMovement);
        Assert.True(Shown("FireButton"));
        Kill("Enemy3");
        Game.Wait(2);
        // Two seconds after the third kill, the whole tutorial panel is inactive.
        Assert.False(Shown("GameplayTutorial/TutorialPanel"));
    }

    [Fact]
    public void TheStickSwingsTheTurretOnlyToTheSideTheStepLeavesFreeWhileTheTankIsHeld()
    {
        Game.Level(1, 3);
        Transform tank = Commands.Find("PlayerTank").transform, turret = tank.Find("Turret");
        // Before any trigger, right stick leaves the tank's heading at 0. After TankEncounter0 the
        // same input swings the turret 30 to 90 degrees while the tank stays still. Left stick
        // then leaves the turret where it is, and once Aim has locked on, further right stick does
        // not move it.
        Commands.Run("stick 1 0");
        Game.Wait(1);
        // With precision 1, both values are rounded to one decimal place before they are compared.
        Assert.Equal(0f, tank.eulerAngles.y, 1);

        Commands.Run("trigger PlayerTank TankEncounter0");
        Game.Wait(1);
        Assert.Equal(0f, tank.eulerAngles.y, 1);
        float right = turret.eulerAngles.y;
        Assert.InRange(right, 30f, 90f);
        Commands.Run("stick -1 0");
        Game.Wait(1);
        Assert.Equal(right, turret.eulerAngles.y, 1);

        Aim();
        float locked = turret.eulerAngles.y;
        Commands.Run("stick 1 0");
        Game.Wait(1);
        Assert.Equal(locked, turret.eulerAngles.y, 1);
    }

    [Fact]
    public void TheZoomButtonNarrowsTheViewAndWidensItBack()
    {
        Game.Level(1, 3);
        Camera view = Game.Get<Camera>("Main Camera");
        // The nullable bool tells "event never raised" apart from a raised false.
        bool? zoomed = null;
        System.Action<bool> heard = z => zoomed = z;
        CameraEffects.OnZoomChanged += heard;
        Game.Press("ZoomButton", "OnClick");
        Assert.Equal(true, zoomed);
        // Zooming in sets the field of view to 30, and zooming back out restores 60.
        Assert.Equal(30f, view.fieldOfView);
        Game.Press("ZoomButton", "OnClick");
        // The handler is removed before the last asserts so that the static event keeps no
        // reference to this test's closure.
        CameraEffects.OnZoomChanged -= heard;
        Assert.Equal(false, zoomed);
        Assert.Equal(60f, view.fieldOfView);
    }

    [Fact]
    public void LeavingTheFirstMissionEarlyLeavesTheNextLevelsTankFreeToTurn()
    {
        Game.Level(1, 3);
        // Loading the next scene straight from level 1, before any trigger, must leave
        // HaltRightRotation clear, so right stick turns the tank itself by 30 to 90 degrees.
        Application.LoadLevel("LevelScene2");
        Game.Wait(0.1f);
        Commands.Run("stick 1 0");
        Game.Wait(1);
        Assert.InRange(Commands.Find("PlayerTank").transform.eulerAngles.y, 30f, 90f);
        Assert.False(Tank3DGamePlayTutorial.HaltRightRotation);
    }

    [Fact]
    public void TheFirstPlayLeadsIntoTheTutorialWhichAReplayOfTheMissionLeavesOut()
    {
        Game.Menu();
        Game.Press("MainMenu", "OnPlayButtonPressed");
        // Play is pressed twice. Within the twelve-second wait, the value Game.Wait returns must
        // include LevelScene1 and the tutorial must be active.
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Assert.Contains("LevelScene1", Game.Wait(12));
        Assert.True(Shown("GameplayTutorial"));

        // Loading LevelScene1 directly a second time leaves the tutorial inactive.
        Application.LoadLevel("LevelScene1");
        Game.Wait(0.1f);
        Assert.False(Shown("GameplayTutorial"));
    }

    /// <summary>Starts sniper level 4 from the menu with 1000 gold (a refill costs one) and presses Begin.</summary>
    static void SniperLevel(bool tutorialShown = false)
    {
        // When asked to, the callback saves the tutorial as shown, which lets the sniper scene
        // skip the welcome dialog.
        Game.Menu(() => { if (tutorialShown) PreferenceManager.setGameTutorialShown(); });
        Game.Press("TestPanel", "AddGold");
        // What the sniper's earlier zooms and shots in this test process left; a started game has them clear.
        Constants.ZoomPressed = Constants.ZoomControllerPressed = Constants.PlayerHasFired = false;
        // Episode and level are set in the static Constants before the scene loads, so LevelScene4
        // starts as episode 1, level 4.
        Constants.CURRENT_EPISODE = 1;
        Constants.Selected_Level = 4;
        Application.LoadLevel("LevelScene4");
        Game.Wait(0.1f);
        Game.Press("Sniper", "OnBeginPressed");
        Game.Wait(1);
    }

    /// <summary>Does what the dialog waits for; true when it went and the next one came up (after wait seconds).</summary>
    static bool Next(string dialog, string line, string next, float wait)
    {
        // Visibility is recorded before the action, so the check also fails when the dialog was
        // never up, not only when it stays open.
        bool was = Shown(dialog);
        Commands.Run(line);
        Game.Wait(wait);
        return was && !Shown(dialog) && Shown(next);
    }

    [Fact]
    public void DialogTutorialOpensEachDialogOnTheAwaitedActionAndEndsMarkedShown()
    {
        SniperLevel();
        var welcome = Game.Get<AnimateTweenUsingPositionArray>("welcomeDialog");
        Assert.True(Game.Shown(welcome));
        // Time is stopped while the welcome dialog shows, and it runs at 1 again once the final
        // continue closes the panel.
        Assert.Equal(0, Time.timeScale);
        Game.Press("Hud/TutorialPanel", "OnWelcomeContinuePressed");
        Game.Wait(2.1f);
        Assert.False(Game.Shown(welcome));
        // Each call names the open dialog, the command it waits for, the dialog that should follow
        // and the settle time. A wait of 0 is used where the next arrow is checked straight away.
        Assert.True(Next("moveDialog", "press Hud/TutorialPanel OnTouchContinuePressed", "navigationDialogue", 2.1f));
        Assert.True(Next("navigationDialogue", "drag 10 0", "ZoomDialogue", 1.6f));
        Assert.True(Next("ZoomDialogue", "press Sniper ToggleZoom", "ZoomInOutDialogue", 0.6f));
        Assert.True(Next("ZoomInOutDialogue", "press Sniper ToggleZoom", "FireDialogue", 1.1f));
        Assert.True(Next("FireDialogue", "key Space", "ShootAgainDialogue", 0.6f));
        Assert.True(Next("ShootAgainDialogue", "press Hud/TutorialPanel onShootAgainPressed", "airstrikeDialog", 5.1f));
        Assert.True(Next("airstrikeDialog", "press Hud/TutorialPanel OnAirstrikeContinuePressed", "airstrikeArrow", 0));
        Assert.True(Next("airstrikeArrow", "press Hud OnInvulPressed", "refillDialog", 8.1f));
        Assert.True(Next("refillDialog", "press Hud/TutorialPanel OnRefillContinuePressed", "refillArrow", 0));
        Assert.True(Next("refillArrow", "press Hud OnPowerUpBtnPressed", "instructionArrow", 10.1f));
        // The tutorial is saved as shown only once the instruction arrow has been acknowledged.
        Assert.False(PreferenceManager.getGameTutorialShowin());
        Assert.True(Next("instructionArrow", "press Hud/TutorialPanel OnRojerThat", "tutorialCompleteDialog", 3.1f));
        Assert.True(PreferenceManager.getGameTutorialShowin());
        Game.Press("Hud/TutorialPanel", "onTutorialContinuePressed");
        Assert.False(Shown("Hud/TutorialPanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void OnceShownTheDialogTutorialDoesNotWelcomeAgain()
    {
        SniperLevel(tutorialShown: true);
        // With the preference already set, the panel is active but the welcome dialog stays hidden
        // and time keeps running.
        Assert.True(Shown("Hud/TutorialPanel"));
        Assert.False(Game.Shown(Game.Get<AnimateTweenUsingPositionArray>("welcomeDialog")));
        Assert.Equal(1, Time.timeScale);
    }
}
