/*
 * Raises the static OnTankEncounter event with this object's Id whenever an object tagged
 * "PlayerTank" enters its trigger, and raises nothing when no listener is subscribed.
 */
using UnityEngine;

public class Tank3DEncounter : MonoBehaviour {

    public int Id;
    public static System.Action<int> OnTankEncounter;
    void Start () {
	}

    void Update () {
	}
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("PlayerTank")){
            if(OnTankEncounter != null) {
                OnTankEncounter(Id);
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
    }
    void OnTriggerStay(Collider other)
    {
    }
}
