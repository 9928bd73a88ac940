/*
 * Tracks a level's win and loss. One fixed update after start it finds the player tank and every
 * enemy tank and SAM by tag, and subscribes to their HealthController death events. Each enemy
 * death updates the HUD counter and may complete the level, and the player's death ends the game.
 * Update feeds the player's health fraction to the HUD every frame. Results are logged as design
 * events that carry the tutorial level track number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tank3DLevelController : MonoBehaviour {

   [SerializeField]
   private HudScript hudscript ;
   private int  enemyCount;
   private int totalEnemies;
   private HealthController playerHealthController;

   public int TotalEnemies{
       get{ return totalEnemies; }
   }

   IEnumerator Start() {
      // The tag searches wait until after the first fixed update, and until then
      // playerHealthController is null, so Update leaves the health bar alone.
      yield return new WaitForFixedUpdate();
      GameObject playerTank = GameObject.FindGameObjectWithTag("PlayerTank");
      // When the tagged object is named "Pelvis", the HealthController is taken from its
      // grandparent instead.
      if(playerTank.name == "Pelvis")
      {
        playerTank = playerTank.transform.parent.parent.gameObject;
        Debug.Log(playerTank.name);
      }
      playerHealthController = playerTank.GetComponent<HealthController>();
      playerHealthController.onDeath += delegate {
         PlayerDied();
      };
      
      GameObject[] enemyTanks = GameObject.FindGameObjectsWithTag("EnemyTank");
      GameObject[] sams = GameObject.FindGameObjectsWithTag("SAM");
      
      // totalEnemies stays fixed while enemyCount drops by one per death, so eliminated equals
      // totalEnemies minus enemyCount; for example, 2 tanks and 1 SAM give 3, and after one death
      // the HUD shows 1 of 3.
      totalEnemies = enemyCount = enemyTanks.Length + sams.Length;

      // With no tagged enemies the count becomes 3, and if a Tank3DGamePlayTutorial exists its
      // Tank1 to Tank3 objects are subscribed as the enemy tanks.
      if(totalEnemies == 0){
          totalEnemies = enemyCount = 3;
          if(enemyTanks == null || enemyTanks.Length == 0){
            Tank3DGamePlayTutorial tut = FindObjectOfType<Tank3DGamePlayTutorial>();
            if(tut){
                enemyTanks = new GameObject[3];
                enemyTanks.SetValue (tut.Tank1.gameObject, 0);
                enemyTanks.SetValue (tut.Tank2.gameObject, 1);
                enemyTanks.SetValue (tut.Tank3.gameObject, 2);
            }
          }
      }
      for(int i = 0; i < enemyTanks.Length ; ++i) {
         // The HealthController may be on the tank itself or on a child; a tank with neither still
         // counts in totalEnemies but never counts down.
         HealthController healthController = enemyTanks[i].GetComponent<HealthController>();
         if(healthController == null){
            healthController = enemyTanks[i].GetComponentInChildren<HealthController>();
         }
         if(healthController != null){
            healthController.onDeath += delegate { EnemyDied(); };
         }
     }
     for(int i = 0; i < sams.Length ; ++i) {
        HealthController healthController = sams[i].GetComponent<HealthController>();
        healthController.onDeath += delegate { EnemyDied(); };
     }

     hudscript.UpdateEnemyCountAndBar(totalEnemies - enemyCount, totalEnemies);
   }
   
    public int EnemiesEliminated
    {
        get
        {
            return  totalEnemies - enemyCount; 
        }
    }

    public int EnemiesCount
    {
        get
        {
            return  totalEnemies; 
        }
    }


    public int RemainingEnemies ()
    {
        return EnemiesCount - EnemiesEliminated;
    }
    
    void Update() {
      if(playerHealthController != null) {
         // Passes the player's health as a share of TotalHealth.
         hudscript.updateHealthBar(playerHealthController.health / playerHealthController.TotalHealth);
      }
   }

    void PlayerDied()
    {
        SingeltonBase<GAManager>.Instance.LogDesignEvent( "Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack().ToString() + ":Fail");
        hudscript.gameOver();
    }

    void EnemyDied() {
        enemyCount--;
        hudscript.UpdateEnemyCountAndBar(totalEnemies - enemyCount, totalEnemies);
        // The level completes when the counter runs out or no "EnemyTank" or "SAM" objects remain,
        // whichever comes first.
        if(enemyCount <= 0 || GameObject.FindGameObjectsWithTag("EnemyTank").Length + GameObject.FindGameObjectsWithTag("SAM").Length == 0) {
            SingeltonBase<GAManager>.Instance.LogDesignEvent( "Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack().ToString() + ":Success");
            this.hudscript.lvlComplete();
        }
        // Logged after any success event and carries the eliminated count, for example
        // "Mission1:TankDestroyed2" for track 1 after two deaths.
        SingeltonBase<GAManager>.Instance.LogDesignEvent( "Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack().ToString() + ":TankDestroyed" + (this.totalEnemies - this.enemyCount));
    }
}
