/*
 * Keeps the static FLAG reset to false at start and each frame. ColliderMoveUp raises the box
 * collider's center to a height of 6.5, and Invoke restores it to 1.86 after three seconds.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour 
{
	public NavMeshAgent agent;
	public BoxCollider boxCollider;
	public BotControl botControl;

	public static bool FLAG = false;
	
	// Use this for initialization
	void Start () 
	{
		FLAG = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(FLAG)
		{
			FLAG = false;
		}
	}
	void ColliderMoveUp()
	{
		Vector3 colliderCenter = boxCollider.center;
		colliderCenter.y = 6.5f;
		boxCollider.center = colliderCenter;

		Invoke("ColliderMoveDown",3f);
	}
	void ColliderMoveDown()
	{
		Vector3 colliderCenter = boxCollider.center;
		colliderCenter.y = 1.86f;
		boxCollider.center = colliderCenter;
	}
}
