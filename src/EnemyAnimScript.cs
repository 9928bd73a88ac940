using UnityEngine;

/// <summary>
/// The animation of an enemy unit: its look (cop or gangster) and the clip it plays, one of ANIMSTATES.
/// </summary>
public class EnemyAnimScript : MonoBehaviour
{
    public LMC.EnemyClass eClass;

    public void playAnim(string state)
    {
        Animation clips = GetComponent<Animation>();
        if (clips != null)
        {
            clips.Play(state);
        }
    }
}
