/*
 * Holds a static table of enemy tuning values for levels 1 to 5. On Awake it copies one row into
 * every EnemyTankAI found in the scene. Because this runs in Awake, the values are in place before
 * any Start method runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class DifficultyManager : MonoBehaviour {
	
	public class DifficultyLevel{
		public float Speed;
		public float AttackDelayMin;
		public float AttackDelayMax;
		public float TargetPositionNear;
		public float TargetPositionFar;
		public float StoppingDistance;
		public float MaxAttackDistance;
	}
	
	/// <summary>
	/// Only keys 1 to 5 exist, so looking up any other level throws a KeyNotFoundException.
	/// </summary>
	public static Dictionary <int, DifficultyLevel> DifficultyData=new Dictionary<int,DifficultyLevel>()
	{
		{1,new DifficultyLevel(){Speed=2,AttackDelayMin=15,AttackDelayMax=20,TargetPositionNear=30,TargetPositionFar=60,StoppingDistance=20,MaxAttackDistance=200}}
		,
		{2,new DifficultyLevel(){Speed=3,AttackDelayMin=15,AttackDelayMax=11,TargetPositionNear=30,TargetPositionFar=60,StoppingDistance=20,MaxAttackDistance=200}}
		,
		{3,new DifficultyLevel(){Speed=4,AttackDelayMin=8,AttackDelayMax=11,TargetPositionNear=30,TargetPositionFar=60,StoppingDistance=20,MaxAttackDistance=200}}
		,
		{4,new DifficultyLevel(){Speed=5,AttackDelayMin=5,AttackDelayMax=8,TargetPositionNear=50,TargetPositionFar=100	,StoppingDistance=20,MaxAttackDistance=200}}
		,
		{5,new DifficultyLevel(){Speed=8,AttackDelayMin=5,AttackDelayMax=8,TargetPositionNear=50,TargetPositionFar=100	,StoppingDistance=20,MaxAttackDistance=200}}
	} ;
	
	EnemyTankAI[] tanks;
	// Use this for initialization
	void Awake () 
	{
		tanks = FindObjectsOfType<EnemyTankAI>();
		foreach(EnemyTankAI tankAi in tanks)
		{
			setDifficulty(tankAi,1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// The row is chosen by the tank's own _Diff_Level field. For example, level 4 gives agent
	/// speed 5, near bound 50 and far bound 100. The speed is written to the NavMeshAgent on the
	/// tank or its nearest parent that has one. The attack delay values are not copied here.
	/// </summary>
	void setDifficulty(EnemyTankAI  tankAI, int DifficultyLevel)
	{
		int diffLevel=tankAI._Diff_Level;
		tankAI.GetComponentInParent<NavMeshAgent>().speed=DifficultyData[diffLevel].Speed;
		tankAI.TargetPosNearBound=DifficultyData[diffLevel].TargetPositionNear;
		tankAI.TargetPosFarBound=DifficultyData[diffLevel].TargetPositionFar;
		tankAI.StoppingDistance=DifficultyData[diffLevel].StoppingDistance;
		tankAI.MaxAttackDistance=DifficultyData[diffLevel].MaxAttackDistance;
		
	}
}
