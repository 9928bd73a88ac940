// The first mission's guided tutorial, in LevelScene1 only: the level the menu's pre-play hint leads into, and the one
// whose result pays its gold only with the tutorial present.
using UnityEngine;

public static partial class Scenes
{
    // "GameplayTutorial" (the result screen puts it away by that name): its text panel, the hint arrows and the turret
    // monitor that its steps show, the HUD's zoom button (it zooms the camera), the encounter zones along the trail (the
    // first in play; the tutorial puts the next two in play) and its target tanks, the level's Enemy1..3, each with a
    // body (a box on its hull) that the turret's aim meets.
    static void GameplayTutorial(Transform fireButton, Camera camera)
    {
        if (Application.loadedLevelName != "LevelScene1") return;
        var zoom = Add<NGUIButtonOnClickFire>("ZoomButton");
        zoom.target = camera.gameObject;
        zoom.message = "ToggleZoom";

        var tutorial = Add<Tank3DGamePlayTutorial>("GameplayTutorial");
        System.Func<string, Transform> hint = name =>
        {
            var t = Add<Transform>(name, tutorial.transform);
            t.gameObject.SetActive(false);
            return t;
        };
        tutorial.ButtonFire = fireButton;
        tutorial.ButtonZoom = zoom.transform;
        tutorial.TutorialPanel = Add<Transform>("TutorialPanel", tutorial.transform);
        tutorial.TutorialText = Add<TextMesh>("TutorialText", tutorial.TutorialPanel);
        tutorial.JoystickPressArrow = hint("JoystickPressArrow");
        tutorial.Left = hint("Left");
        tutorial.Right = hint("Right");
        tutorial.ZoomArrow = hint("ZoomArrow");
        tutorial.FireButton = hint("FireHint");
        tutorial.ZoomButton = hint("ZoomHint");
        tutorial.TurretMonitor = hint("TurretMonitor").gameObject.AddComponent<Tank3DTurretRotationMonitor>();

        Tank3DEncounter[] zones = new Tank3DEncounter[4];
        for (int i = 0; i < zones.Length; i++)
        {
            zones[i] = Add<Tank3DEncounter>("TankEncounter" + i);
            zones[i].Id = i;
            zones[i].transform.position = new Vector3(0, 0, 10 * (i + 1));
        }
        tutorial.TankEncounter0 = zones[0].transform;
        tutorial.TankEncounter1 = zones[1].transform;
        tutorial.TankEncounter2 = zones[2].transform;
        tutorial.TankEncounter3 = zones[3].transform;
        zones[1].gameObject.SetActive(false);
        zones[2].gameObject.SetActive(false);
        Transform[] tanks = new Transform[3];
        for (int i = 0; i < tanks.Length; i++)
        {
            tanks[i] = GameObject.Find("Enemy" + (i + 1)).transform;
            Add<BoxCollider>("Body", tanks[i].parent).size = new Vector3(4, 3, 6);
        }
        tutorial.Tank1 = tanks[0];
        tutorial.Tank2 = tanks[1];
        tutorial.Tank3 = tanks[2];
    }
}
