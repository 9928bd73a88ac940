using UnityEngine;

public class Tank3DSAMController : MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {
    }
    /// <summary>
    /// Starts the first child cannon as the player enters this trigger and stops every cannon as it leaves.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("PlayerTank"))
        {
            foreach (Tank3DSAMCannon cannon in GetComponentsInChildren<Tank3DSAMCannon>())
                cannon.enabled = false;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("PlayerTank"))
        {
            Tank3DSAMCannon cannon = GetComponentInChildren<Tank3DSAMCannon>();
            cannon.enabled = true;
        }
    }
}
