using System;
using UnityEngine;

/// <summary>
/// HUD controller for a gameplay scene. It spends a power pool (0 to 100) on shield, air strike and
/// mines, and spends coins on health and power refills. It redraws the kill, health and power bars
/// and text, and switches between gameplay, pause, store and level-end panels. It reacts to static
/// events from the player, air strike, enemies, store and spawn manager, and raises its own events.
/// </summary>
public class HudScript : MonoBehaviour {
    /// <summary>
    /// Raised only while PreferenceManager.getGameTutorialShowin() is false, after a shield
    /// activation succeeds.
    /// </summary>
    public static event Action OnShieldPressed;
    public static event Action OnRefillBtnPressed;

    public  tk2dCamera hudCamera;
    public Transform PauseButton;
    public Animator _AnimControl;
    public RocketController _Rocket;
    public PlayerScript player;
    public AirStrikeScript airstrike;
    public PowerMineScript mine;
    public GameObject distaceShot;
    public GameObject headShot;
    public GameObject wingShot;
    public TextMesh txtCash;
    public TextMesh txtCoin;
    public TextMesh txtLvl;
    public TextMesh txtEnemyCount;
    public TextMesh txtEscapeCount;
    public GameObject HealthBar;
    public GameObject PowerBar;
    public tk2dSprite hBarSprite;
    public GameObject levelFailComplete;
    public NewStoreScript store;
    public GameObject hudItems;
    public GameObject gameItems;
    public GameObject aim;
    public GameObject TutorialPanel;
    public GameObject pausePanel;
    public GameObject zoomScope;
   
    /// <summary>
    /// Set when a shield starts and cleared only through onShieldDisabled, so a second shield
    /// cannot be bought while one is active.
    /// </summary>
    private bool isShieldOn;
    private bool isAirstrikeOn;
    /// <summary>
    /// Power pool in the same units as the costs below; updatePowerBar divides it by 100 for the
    /// bar scale.
    /// </summary>
    private float currentPower;
    private int pAirstrikePower;
    private int pMinesPower;
    private int pInvulPower;
    public AudioSource plusBtnSound;
    public AudioSource airstrikeLaunchSound;
    public AudioSource minePlotSound;
    /// <summary>
    /// Enemies killed bar.
    /// </summary>
    public GameObject enemiesKilledBar;
 
   
    public GameObject promoPanel;
    public GameObject promoPanel2;
   
    Tank3DSoundManager soundManager;
    public PlayerOnGround playerOnGround;
    private bool IgnoreInput = false;
    /// <summary>
    /// Multi-touch is switched on whatever the flag is.
    /// </summary>
    public void SetIgnoreInput(bool flag)
    {
        IgnoreInput = flag;
        FindObjectOfType<tk2dUIManager>().UseMultiTouch = true;
    }

    void Update()
    {
        if (IgnoreInput)
        {
            return;
        }
        // Releasing Escape or F1 pauses only while the pause button is visible, so the key does
        // nothing during the first-run tutorial, when Start hides that button.
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.F1))
        {
            if (PauseButton.gameObject.activeSelf)
            {
                onBackPause();
            }
        }

    }

    /// <summary>
    /// The events are static, so OnDisable must remove each handler it adds here, or the events
    /// would keep calling this component after it is disabled or destroyed.
    /// </summary>
    void OnEnable()
    {
        PlayerScript.OnShieldDisaled += onShieldDisabled;
        PlayerScript.OnGameOver += gameOver;
        AirStrikeScript.OnAirstrikeComplete += OnAirStrikeComplete;
		EnemyScript.OnEnemyKilled+= OnEnemyKilled;
        NewStoreScript.OnStorePlayPressed += onStoreClosed;
        EnemySpawnManager.OnLevelCompleted += lvlComplete;
     
    }

    void OnDisable()
    {
        PlayerScript.OnShieldDisaled -= onShieldDisabled;
        PlayerScript.OnGameOver -= gameOver;
        AirStrikeScript.OnAirstrikeComplete -= OnAirStrikeComplete;
        EnemyScript.OnEnemyKilled-= OnEnemyKilled;
        NewStoreScript.OnStorePlayPressed -= onStoreClosed;
        EnemySpawnManager.OnLevelCompleted -= lvlComplete;
    }

    void Start()
    {
        Input.multiTouchEnabled = true;

        soundManager = GameObject.Find("SoundManager").GetComponent<Tank3DSoundManager>();
       
        GameObject ThrowablePad = GameObject.FindGameObjectWithTag("_TouchPad");
        ThrowablePad.GetComponent<CNThrowableTouchpad>().SpeedDecay = 0.2f;
		// Costs are read before the pool so both are ready before any button press.
		setPowerValues ();
		updatePowerCapacity ();
        AdManager.LoadMopub();
        TapdaqAdManagerU4.LoadCP(Constants.Selected_Level);
		// With music on, the EnergyManager's audio is stopped and the object named "AudioSource"
		// plays at half volume instead.
		if (PreferenceManager.getMusicStatus ()) {
			GameObject originalBGM = GameObject.Find ("AudioSource").gameObject;
			FindObjectOfType<EnergyManager> ().GetComponent<AudioSource> ().audio.Stop ();
			originalBGM.audio.Play ();
			originalBGM.audio.volume = 0.5F;
		}

        // The first run hides the pause button and records the tutorial as done, so later runs
        // take the first branch and disable any gameplay tutorial object.
        if (Tank3DMenuTutorialManager.IsPrePlayTutorialDone())
        {
            PauseButton.gameObject.SetActive(true);

            Tank3DGamePlayTutorial gameplayTutorial = FindObjectOfType<Tank3DGamePlayTutorial>();

            if (gameplayTutorial != null)
            {
                gameplayTutorial.gameObject.SetActive(false);
            }
        }
        else
        {
            PauseButton.gameObject.SetActive(false);
            Tank3DMenuTutorialManager.SetPrePlayTutorialDone(1);
        }
       
        


        


        // Called by name string, so renaming SetMultiTouch breaks the call without a compile
        // error.
        Invoke("SetMultiTouch", 1.0f);

    }


    void SetMultiTouch()
    {
        FindObjectOfType<tk2dUIManager>().UseMultiTouch = true;
    }

    void setCurrentSceneValue()
    {
        Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
    }



    /// <summary>
    /// Power is reloaded from preferences and the air strike flag is cleared, so any power spent
    /// before the store opened is replaced by the stored value.
    /// </summary>
    public void onStoreClosed()
    {
        Methods.resumeGame();
        Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
        resetPowers();
        player.updatePlayerDetails();
        updatePowerCapacity();

    }

    public void updateHUD()
    {

        UpdateEnemyCountAndBar();
        updateHealthBar();
    }

    void updatePowerCapacity()
    {
        // Only the in-memory value changes when power is spent or refilled in this class; this
        // line replaces it with the stored value.
        currentPower = PreferenceManager.getPlayePower();
        updatePowerBar();
    }


    public void OnPausePressed()
    {
        Methods.pauseGame();
    }

    public void OnResumePressed()
    {
        Methods.resumeGame();
    }

    public void OnInvulPressed()
    {
       
        // Example: with 50 power and a cost of 33, the shield starts and 17 remains; with 20
        // power, nothing happens.
        if ((currentPower >= pInvulPower) && !isShieldOn)
        {
            currentPower -= pInvulPower;
            updatePowerBar();
            player.enableShield();
            isShieldOn = true;
            Methods.playSound(plusBtnSound);
            if (!PreferenceManager.getGameTutorialShowin())
            {
                if (OnShieldPressed != null)
                {
                    OnShieldPressed();
                }
            }
        }

    }

    public void OnAirStrikePressed()
    {
        // Blocked while a strike is running; isAirstrikeOn is cleared by OnAirStrikeComplete or
        // resetPowers.
        if ((currentPower >= pAirstrikePower) && !isAirstrikeOn)
        {
            currentPower -= pAirstrikePower;
            updatePowerBar();
            airstrike.launchStrike();
            isAirstrikeOn = true;
            Methods.playSound(airstrikeLaunchSound);
        }
    }

    public void OnMinesPressed()
    {
        // Mines have no active flag, so they can be deployed again as long as power covers the
        // cost.
        if (currentPower >= pMinesPower)
        {
            currentPower -= pMinesPower;
            updatePowerBar();
            mine.deployMines();
            Methods.playSound(minePlotSound);
           
        }
    }

    public void On3()
    {

    }

    public void OnHealthBtnPressed()
    {
        // Costs one coin, taken from the local count and from ServerPreference, and only when
        // health is below HealthManager.MAX_HEALTH.
        if (Constants.getPlayerCoins() >= 1 && player.getHealth()<HealthManager.MAX_HEALTH)
        {
            Constants.decrementPlayerCoins(1);
            ServerPreference.AddGold(-1);
            player.setHealth(HealthManager.MAX_HEALTH);
            UpdateCoin();
            Methods.playSound(plusBtnSound);
           
        }
    }

    public void OnPowerUpBtnPressed()
    {
        Debug.Log("Pressed");
        // A refill always sets the pool to 100 whatever it was, for example 40 becomes 100, for
        // one coin.
        if (Constants.getPlayerCoins() >= 1 && currentPower<100)
        {
            currentPower = 100;
            Constants.decrementPlayerCoins(1);
            ServerPreference.AddGold(-1);
            updatePowerBar();
            UpdateCoin();
            Methods.playSound(plusBtnSound);
            
            if (!PreferenceManager.getGameTutorialShowin())
            {
                if (OnRefillBtnPressed != null)
                {
                    OnRefillBtnPressed();
                }
            }
        }
    }

	void OnEnemyKilled()
	{
		UpdateEnemyCountAndBar ();
	}

	void UpdateEnemyCountAndBar()
	{
		float barVal = 0.0f;
		// The total comes from the current level data and the current count from Constants;
		// point-A-to-B missions also show the escaped count against the allowed escapes.
		int total_kp =  LMC.calculateKp (LMC.currentLevelData);
		int current_kp = Constants.getLevelKP (); 
		if (LMC.currentLevelData.missionType == LevelData.MissionType.PointAtoB) {
			txtEnemyCount.text = current_kp + "/" + total_kp;
			txtEscapeCount.gameObject.SetActive (true);
			txtEscapeCount.text = "Escaped(" + LMC.g_enemiesEscaped + "/" + LMC.currentLevelData.PABEscapeCount +")";
		} else {
			txtEnemyCount.text = current_kp + "/" + total_kp;
		}

		// Example: 3 of 12 gives a bar scale of 0.25. With a total of 0, float division yields
		// infinity or NaN instead of throwing.
		barVal = (float.Parse (current_kp.ToString ())) / (float.Parse (total_kp.ToString ()));
		enemiesKilledBar.transform.localScale = new Vector3 (barVal, 1, 1);
	}
    /// <summary>
    /// Same display as the private overload, but the caller supplies both counts and the escape
    /// text is left unchanged.
    /// </summary>
    public void UpdateEnemyCountAndBar(int currentKP,int totalKP)
    {
        float barVal = 0.0f;
        txtEnemyCount.text = currentKP + "/" + totalKP;
        barVal = (float.Parse(currentKP.ToString())) / (float.Parse(totalKP.ToString()));
        enemiesKilledBar.transform.localScale = new Vector3(barVal, 1, 1);
    }

    void UpdateCoin()
    {
        Methods.UpdateText(txtCoin , Constants.getPlayerCoins().ToString());
    }

    void UpdateCash()
    {
       Methods.UpdateText(txtCash, Constants.getPlayerCash().ToString());
    }

    void OnAirStrikeComplete()
    {
        isAirstrikeOn = false;
    }

    void onShieldDisabled()
    {
        isShieldOn = false;
    }

    void updatePowerBar()
    {
        // Example: 66 power gives an x scale of 0.66.
        PowerBar.transform.localScale = new Vector3(currentPower / 100, 1f, 1f);
    }

    public void updateHealthBar()
    {
        // HealthPercentage is used as a 0 to 1 fraction, because it is the bar's x scale.
        float hp = HealthManager.HealthPercentage;

       HealthBar.transform.localScale = new Vector3(hp ,1f,1f);
       Debug.LogError("The percentage of health is " + hp);

        // At 0.6 and above the bar is untinted again; values above 0.25 and up to 0.3 keep
        // whatever colour was last set.
        if (hp >= 0.6f)
        {
            hBarSprite.color = Color.white;
        }
        // Example: 0.45 turns the bar yellow and 0.2 turns it red.
        if (hp < 0.6f && hp > 0.3f)
        {
                hBarSprite.color = Color.yellow;

        }
        if (hp <= 0.25f)
        {
            hBarSprite.color = Color.red;
        }
    }

    /// <summary>
    /// Same as the parameterless overload but takes the fraction from the caller and does not log
    /// it.
    /// </summary>
    public void updateHealthBar(float hp)
    {
        HealthBar.transform.localScale = new Vector3(hp, 1f, 1f);
        if (hp >= 0.6f)
        {
            hBarSprite.color = Color.white;
        }
        if (hp < 0.6f && hp > 0.3f)
        {
            hBarSprite.color = Color.yellow;

        }
        if (hp <= 0.25f)
        {
            hBarSprite.color = Color.red;
        }
    }

    /// <summary>
    /// A level above 12 sets a cost of 99; any other level sets 33. The same rule applies to air
    /// strike, invulnerability and mines.
    /// </summary>
    void setPowerValues()
    {
        if(PreferenceManager.getAirStrikeLevel()>12)
            pAirstrikePower = 99;
        else if(PreferenceManager.getAirStrikeLevel()>12)
            pAirstrikePower = 66;
        else
            pAirstrikePower = 33;

        if(PreferenceManager.getInvisiabilityLevel()>12)
            pInvulPower = 99;
        else if(PreferenceManager.getInvisiabilityLevel()>12)
            pInvulPower = 66;
        else
            pInvulPower = 33;

        if(PreferenceManager.getMinesLevel()>12)
            pMinesPower = 99;
        else if(PreferenceManager.getMinesLevel()>12)
            pMinesPower = 66;
        else
            pMinesPower = 33;
    }

    /// <summary>
    /// Only the air strike flag is reset; the shield flag still waits for onShieldDisabled.
    /// </summary>
    public void resetPowers()
    {
        isAirstrikeOn = false;
    }

    /// <summary>
    /// Pauses the game, sets the game-over flag and swaps the HUD and aim for the win/fail panel
    /// before the promo check.
    /// </summary>
    public void gameOver()
    {
        Methods.pauseGame();
        Constants.isGameOver = true;
        hudItems.SetActive(false);
        aim.SetActive(false);
        levelFailComplete.gameObject.SetActive(true);

		// Am showing the panel only on certain levels
		var tutsArray = new int[]{6 ,12,16 };
		var tutLevel = Tank3DMenuTutorialManager.GetTutorialLevelTrack ();
		bool tutFlag = false;
		// tutFlag is true only when the tracked tutorial level is 6, 12 or 16.
		foreach(int levelNo in tutsArray){
			if (levelNo == tutLevel){
				tutFlag = true;
				break;
			}
		}
        // The promo panel needs all of these: the promo is enabled, it has not been played, the
        // level matches, and it has not been shown before.
        if ((Constants.shouldShowPromoWeapon && !Constants.hasPlayedWithPromo))
        {
            if (tutFlag && !PreferenceManager.getIsPromoShown())
            {
               
                GAManager.Instance.LogDesignEvent("Promo");//Promo Tank shown
                promoPanel.SetActive(true);
            }
        }
    }
    void onPromoRetryPressed()
    {
        Constants.IAPEventFlowString = "Promo:TryNow";
        GAManager.Instance.LogDesignEvent(Constants.IAPEventFlowString);//Promo Tank try now pressed


        // The flag is set before OnRetry runs, so the retry can see it; onPauseYes reads the same
        // flag to mark the promo as played.
        Constants.retryWithPromoTank = true;
        levelFailComplete.GetComponent<LevelWinFail>().OnRetry();
    }

    public void lvlComplete()
    {
        // The level-end panel appears 2 seconds later, through a name-string Invoke of Delay.
        Invoke("Delay", 2.0f);
    }

    void Delay()
    {
          Constants.RemoveTutorialConstraints();
        // Unlike gameOver, this path clears the game-over flag and removes the tutorial
        // constraints before showing the same panel.
        Constants.isGameOver = false;
        hudItems.SetActive(false);
        aim.SetActive(false);
        levelFailComplete.gameObject.SetActive(true);
    }

    public void disableLvlComplete()
    {
        levelFailComplete.gameObject.SetActive(false);
    }

    public void showStore()
    {
        // Records that the store opened from gameplay; onStoreClosed handles the return through
        // NewStoreScript.OnStorePlayPressed.
        Constants.StoreFromMenu = false;
        Constants.Current_Scene = Constants.Android_Scene.STORE;
        aim.SetActive(false);
        store.gameObject.SetActive(true);
    }

    public void ShowDistanceShot()
    {
    }

    public void ShowHeadShot()
    {
        headShot.SetActive(true);
        // Grows to 1.2 over 0.5 seconds; the completion handler starts a tween back to 1 and hides
        // the text in the same call.
        LeanTween.scale(headShot , new Vector2(1.2f , 1.2f),0.5f).setOnComplete(onHeadTextShowComplete);
    }

    public void ShowWingShot()
    {
        wingShot.SetActive(true);
        LeanTween.scale(wingShot , new Vector2(1.2f , 1.2f),0.5f).setOnComplete(onWingTextShowComplete);
    }

    void onDistanceTextShowComplete()
    {
        LeanTween.scale(distaceShot, new Vector2(1f, 1f), 0.4f);
        distaceShot.SetActive(false);
    }

    void onHeadTextShowComplete()
    {
        LeanTween.scale(headShot, new Vector2(1f, 1f), 0.4f);
        headShot.SetActive(false);
    }

    void onWingTextShowComplete()
    {
        LeanTween.scale(wingShot, new Vector2(1f, 1f), 0.4f);
        wingShot.SetActive(false);
    }

    public void onBackPause()
    {
        aim.SetActive(false);
        Methods.pauseGame();
        hudItems.SetActive(false);
        pausePanel.SetActive(true);
    }

    public void onPauseYes()
    {
        // A quit after a retry with the promo tank counts as having played with it, so gameOver
        // will not offer the promo again.
        if ((Constants.shouldShowPromoWeapon && !Constants.hasPlayedWithPromo) && Constants.retryWithPromoTank)
        {
           
            Constants.hasPlayedWithPromo = true;
           
        }

        // The game is resumed and an ad is shown before SwitchScreenScript.Target is set and the
        // loading scene is loaded.
        Constants.isComingFromGameplay = true;
        Methods.resumeGame();

        ShowAdd();
        SwitchScreenScript.Target = "Menu";
        Application.LoadLevel("LoadingScene"); 
    }

    void ShowAdd()
    {
        AdManager.ShowMopub();
    }

    public void onPauseNo()
    {
        Methods.resumeGame();
        // The HUD camera is cycled before hudItems is shown again, since onBackPause hid the HUD.
        disableEnableHudCamera();
        hudItems.SetActive(true);
        pausePanel.SetActive(false);
    }

    public void jump()
    {
        // Checks animator layer 1, so a new jump trigger is not set while the Jump state is
        // already playing there.
        if (!(_AnimControl.GetCurrentAnimatorStateInfo(1).IsName("Jump")))
        {
            PlayerController.FLAG = true;
            _AnimControl.SetTrigger("isJump");
        }
    }

    void DelaySound()
    {
        soundManager.Play(Tank3DSoundManager.Sound.ObjectHit);
    }

   public void disableEnableHudCamera()
    {
        // The component is turned off and on, then the HUDLayer bit is ORed into the culling mask
        // so that layer is drawn whatever the mask was before.
        hudCamera.enabled = false;
        hudCamera.enabled = true;
        hudCamera.camera.cullingMask |= 1 << LayerMask.NameToLayer("HUDLayer");
    }
}
