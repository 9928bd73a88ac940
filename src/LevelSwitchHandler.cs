using UnityEngine;

/// <summary>
/// Puts the sniper at the level's post: each mission type has its own set of posts, and the level data says which
/// one the level uses. When the player presses Begin, play starts there and the spawner ("SpawnManager") starts
/// sending the level's wave.
/// </summary>
public class LevelSwitchHandler : MonoBehaviour
{
    public Transform[] SADPositions;
    public Transform[] PABPositions;

    private Vector3 startPosition;

    public void setStartingPosition()
    {
        LevelData data = LMC.currentLevelData;
        if (data == null) return;
        Transform post = data.missionType == LevelData.MissionType.PointAtoB
            ? PABPositions[data.PABLevelPosition] : SADPositions[data.SADLevelPosition];
        startPosition = post.position;
        FindObjectOfType<PlayerScript>().transform.position = startPosition;
    }

    public void startMovement()
    {
        FindObjectOfType<PlayerScript>().directStart(startPosition);
        GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<EnemySpawnManager>().startSpawning();
    }
}
