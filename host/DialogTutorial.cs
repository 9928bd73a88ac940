// The dialog tutorial of the sniper levels, on the sniper HUD's TutorialPanel: in play at load, so that it puts itself
// away until the sniper's start shows it.
using UnityEngine;

public static partial class Scenes
{
    // Its dialogs and arrows, off until a step shows them; the rest of its parts (the sliding panels, the HUD's power
    // buttons it points at) are the blank parts named after its fields.
    static void DialogTutorial(HudScript hud, PlayerScript player)
    {
        hud.TutorialPanel.SetActive(true);
        var tutorial = hud.TutorialPanel.AddComponent<TutorialScript>();
        tutorial.hud = hud;
        tutorial.player = player;
        foreach (string part in new[]
        {
            "bg", "moveDialog", "navigationDialogue", "ZoomDialogue", "ZoomInOutDialogue", "FireDialogue", "ShootAgainDialogue",
            "airstrikeDialog", "airstrikeArrow", "refillDialog", "refillArrow", "instructionArrow", "tutorialCompleteDialog", "tutorial2Dialog",
        })
            Add<Transform>(part, hud.TutorialPanel.transform).gameObject.SetActive(false);
    }
}
