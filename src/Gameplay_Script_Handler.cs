/*
 * Drives one gameplay scene, with the level number read from PlayerPrefs. Awake restores the sound
 * setting, picks the car controller that matches the selected level, starts it after a one-second
 * delay and activates that level's object. Start shows an objective text chosen by level number,
 * and pressing OK brings up the driving buttons two seconds later. Pause, fail and complete change
 * Time.timeScale, and the shared level_complete_or_fail_event flag lets only the first
 * end-of-level dialogue appear. Scene changes write the target scene name to the "Scene" key and
 * turn on the loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Gameplay_Script_Handler : MonoBehaviour
{

    //Objective dailoug variables
    public GameObject objective_dailoug;

    //Game play Buttons
    public GameObject gp_1;
    /// <summary>
    /// gp_1 to gp_3 are shown and hidden together as the on-screen driving controls.
    /// </summary>
    public GameObject gp_2;
    public GameObject gp_3;

    public GameObject main_camera;

    //Loading Screen
    public GameObject loadingScreenObject;

    public GameObject pause_dailoug;
    /// <summary>
    /// Activated by level_fail_dailoug and level_complete_dailoug respectively.
    /// </summary>
    public GameObject level_fail, level_complete;
    /// <summary>
    /// Indexed by the level number itself, so level 3 activates element 3.
    /// </summary>
    public GameObject[] totalLevels;
    /// <summary>
    /// Upper bound on the selected level for which Awake activates a level object.
    /// </summary>
    public int totalLevels_INGP;

    public GameObject GP_sound;
    /// <summary>
    /// Set by the first fail or complete dialogue. It blocks the other dialogue and the Escape
    /// pause from then on.
    /// </summary>
    public bool level_complete_or_fail_event = false;
    public bool displayAdsOnce = false;

    /// <summary>
    /// Setting either test flag makes Update open the matching dialogue on the next frame.
    /// </summary>
    public bool level_complete_test;
    public bool level_fail_test;

    //Objective dailoug Control
    public bool displayObjective_Dailoug = false;
    public AudioListener[] audio;

    //Rate US dailoug
    public GameObject rate_us_dialoug;
    public int totalCamerasUsed_MainCameras;

    // UPgrade Label
    public int selectedLevel_Prefs, unlockedLevel_Prefs;
    // GamePlay Settings
    public GameObject settingsTab;
    public GameObject soundToggleCheckMark;

    public GameObject controlSettingButton;
    public GameObject steeringWheelsControls;
    public GameObject buttonSteeringControls;

    public Sprite controlsWithButton, controlsWithSteering, soundOn, soundOFF;

    public int changeControlsCounter;
    

    /// <summary>
    /// Set by delayed_Start to the active car's index in carsUsed. deathCam uses it to reattach the
    /// camera.
    /// </summary>
    private int CarIndex;

    /// <summary>
    /// Level n stores its controller at index n-1, copied from the same slot of
    /// rcMB.carControllers.
    /// </summary>
    public RCC_CarControllerV3[] carsUsed;
    public RCC_MobileButtons rcMB;
    /// <summary>
    /// Set true by Ok_dailoug_pressed. The destination marker sets it false when the car enters a
    /// fail trigger.
    /// </summary>
    public bool isCarPos;

    void Awake()
    {
        //Sound Control
        if (PlayerPrefs.GetString("soundToggle") == "No")
        {
            // Turns the toggle off first, so that soundToggle takes its "off" branch and mutes the
            // listener.
            soundToggleCheckMark.GetComponent<Toggle>().isOn = false;
            soundToggle();
        }

        // Both keys default to 1 when absent, so a fresh install starts on level 1.
        selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
        unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
        carUsed_inLevels();
        // Time.timeScale is global and keeps its value across scene loads, so it is reset here in
        // case pause or fail left it near zero.
        Time.timeScale = 1;
        if (PlayerPrefs.GetInt("Selected_level", 1) <= totalLevels_INGP)
        {
            loadNextLevel(PlayerPrefs.GetInt("Selected_level", 1));
        }
    }
    /// <summary>
    /// Only levels 1 to 20 match a branch. For any other value no car controller is assigned or
    /// started.
    /// </summary>
    void carUsed_inLevels()
    {
        if (selectedLevel_Prefs == 1)
        {
            carsUsed[0] = rcMB.carControllers[0];
            StartCoroutine(delayed_Start(0));
        }
        if (selectedLevel_Prefs == 2)
        {
            carsUsed[1] = rcMB.carControllers[1];
            StartCoroutine(delayed_Start(1));
        }
        if (selectedLevel_Prefs == 3)
        {
            carsUsed[2] = rcMB.carControllers[2];
            StartCoroutine(delayed_Start(2));
        }
        if (selectedLevel_Prefs == 4)
        {
            carsUsed[3] = rcMB.carControllers[3];
            StartCoroutine(delayed_Start(3));
        }
        if (selectedLevel_Prefs == 5)
        {
            carsUsed[4] = rcMB.carControllers[4];
            StartCoroutine(delayed_Start(4));
        }
        if (selectedLevel_Prefs == 6)
        {
            carsUsed[5] = rcMB.carControllers[5];
            StartCoroutine(delayed_Start(5));
        }
        if (selectedLevel_Prefs == 7)
        {
            carsUsed[6] = rcMB.carControllers[6];
            StartCoroutine(delayed_Start(6));
        }
        if (selectedLevel_Prefs == 8)
        {
            carsUsed[7] = rcMB.carControllers[7];
            StartCoroutine(delayed_Start(7));
        }
        if (selectedLevel_Prefs == 9)
        {
            carsUsed[8] = rcMB.carControllers[8];
            StartCoroutine(delayed_Start(8));
        }
        if (selectedLevel_Prefs == 10)
        {
            carsUsed[9] = rcMB.carControllers[9];
            StartCoroutine(delayed_Start(9));
        }
        if (selectedLevel_Prefs == 11)
        {
            carsUsed[10] = rcMB.carControllers[10];
            StartCoroutine(delayed_Start(10));
        }

        if (selectedLevel_Prefs == 12)
        {
            carsUsed[11] = rcMB.carControllers[11];
            StartCoroutine(delayed_Start(11));
        }
        if (selectedLevel_Prefs == 13)
        {
            carsUsed[12] = rcMB.carControllers[12];
            StartCoroutine(delayed_Start(12));
        }
        if (selectedLevel_Prefs == 14)
        {
            carsUsed[13] = rcMB.carControllers[13];
            StartCoroutine(delayed_Start(13));
        }
        if (selectedLevel_Prefs == 15)
        {
            carsUsed[14] = rcMB.carControllers[14];
            StartCoroutine(delayed_Start(14));
        }
        if (selectedLevel_Prefs == 16)
        {
            carsUsed[15] = rcMB.carControllers[15];
            StartCoroutine(delayed_Start(15));
        }
        if (selectedLevel_Prefs == 17)
        {
            carsUsed[16] = rcMB.carControllers[16];
            StartCoroutine(delayed_Start(16));
        }
        if (selectedLevel_Prefs == 17)
        {
            carsUsed[16] = rcMB.carControllers[16];
            StartCoroutine(delayed_Start(16));
        }
        if (selectedLevel_Prefs == 18)
        {
            carsUsed[17] = rcMB.carControllers[17];
            StartCoroutine(delayed_Start(17));
        }
        if (selectedLevel_Prefs == 19)
        {
            carsUsed[18] = rcMB.carControllers[18];
            StartCoroutine(delayed_Start(18));
        }
        if (selectedLevel_Prefs == 20)
        {
            carsUsed[19] = rcMB.carControllers[19];
            StartCoroutine(delayed_Start(19));
        }

    }
    IEnumerator delayed_Start(int index)
    {
        // The controller is off for one second, then the camera is pointed at the car and control
        // is enabled again.
        carsUsed[index].enabled = false;
        yield return new WaitForSeconds(1);
        main_camera.GetComponent<RCC_Camera>().playerCar = carsUsed[index].gameObject.transform;
        CarIndex = index;
        carsUsed[index].enabled = true;
    }

    public void cameraStopFollowing_Car()
    {
        // Detaching the camera freezes the view briefly. deathCam reattaches it to
        // carsUsed[CarIndex] one second later.
        main_camera.GetComponent<RCC_Camera>().playerCar = null;
        StartCoroutine(deathCam());
    }

    IEnumerator deathCam()
    {
        yield return new WaitForSeconds(1f);
        main_camera.GetComponent<RCC_Camera>().playerCar = carsUsed[CarIndex].gameObject.transform;
    }

    void Start()
    {
        display_objective_dailoug();
    }


    // Update is called once per frame
    void Update()
    {
        //Pause game Play Dialoug;
        if (Input.GetKeyDown(KeyCode.Escape) && !level_complete_or_fail_event)
        {
            pause_game_play();
        }
        if (level_complete_test)
        {
            // The flag is cleared first so that the dialogue is requested only once.
            level_complete_test = false;
            level_complete_dailoug();
        }
        if (level_fail_test)
        {
            level_fail_test = false;
            Debug.Log("level fail");
            level_fail_dailoug();
        }
    }




    // Rate US Dialoug Box;
    public void rateUSButton()
    {
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }



    //Game Play Buttons
    public void hide_all_game_play_buttons()
    {
        gp_1.SetActive(false);
        gp_2.SetActive(false);
        gp_3.SetActive(false);
    }
    public void show_all_game_play_buttons()
    {
        gp_1.SetActive(true);
        gp_2.SetActive(true);
        gp_3.SetActive(true);
    }


    //Display Objective Dailoug Box
    void display_objective_dailoug()
    {
        objective_dailoug.SetActive(true);
        objective_text();
    }
    //Function to change objective Text
    void objective_text()
    {
        // Only this check supplies a default of 1, so a missing key still shows level 1's text.
        // The other checks read 0 and match nothing.
        if (PlayerPrefs.GetInt("Selected_level", 1) == 1)
        {
            // The objective text sits on child 0 of the dialogue's child 1.
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Park the car without hitting anything";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 2)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Are you a expert driver? Let's see!";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 3)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Park the car without hitting anything";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 4)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Load the car onto the truck";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 5)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Park the truck without hitting anything";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 6)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Are you a expert driver? Let's see!";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 7)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Park the car without hitting anything";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 8)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Park the car without hitting anything";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 9)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Are you a expert driver? Let's see!";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 10)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Find your way to the parking";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 11)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Find your way to the parking";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 12)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Park the car without hitting anything";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 13)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Park the car without hitting anything";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 14)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Park the truck without hitting anything";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 15)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Find your way to the parking";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 16)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Park the car without hitting anything";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 17)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Park the car without hitting anything";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 18)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Find your way to the parking";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 19)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Are you a expert driver? Let's see!";
        }
        if (PlayerPrefs.GetInt("Selected_level") == 20)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Are you a expert driver? Let's see!";
        }
    }
    //Select Action on Dailoug Button
    public void Ok_dailoug_pressed()
    {
        objective_dailoug.SetActive(false);
        isCarPos = true;
        // The wait uses scaled time, so the buttons appear two seconds of game time after OK.
        StartCoroutine(disable_game_play_buttons_on_start(2));
    }


    //Disable Game Play Buttons on Start
    IEnumerator disable_game_play_buttons_on_start(float disable_time)
    {
        yield return new WaitForSeconds(disable_time);
        show_all_game_play_buttons();
    }




    // Game Play Settings Handling
    public void settingsButton()
    {
        settingsTab.SetActive(true);
    }

    public void soundToggle()
    {
        // The two checks are exclusive. The chosen state enables or disables the AudioListener
        // under the camera's first grandchild, swaps the icon and saves "Yes" or "No" for Awake to
        // restore.
        if (soundToggleCheckMark.GetComponent<Toggle>().isOn == true)
        {
            main_camera.transform.GetChild(0).GetChild(0).GetComponent<AudioListener>().enabled = true;
            soundToggleCheckMark.GetComponent<Image>().sprite = soundOn;
            PlayerPrefs.SetString("soundToggle", "Yes");
        }
        if (soundToggleCheckMark.GetComponent<Toggle>().isOn == false)
        {
            main_camera.transform.GetChild(0).GetChild(0).GetComponent<AudioListener>().enabled = false;
            soundToggleCheckMark.GetComponent<Image>().sprite = soundOFF;
            PlayerPrefs.SetString("soundToggle", "No");
        }
    }

    public void settingsButton_Back()
    {
        settingsTab.SetActive(false);
    }


    public void changeVehicleControls()
    {
        // Alternates between two modes. The first press gives counter 1, steering wheel and
        // ChangeController(2). The second press gives 2, on-screen buttons and
        // ChangeController(0), and resets the counter to 0.
        changeControlsCounter++;
        if (changeControlsCounter == 1)
        {
            controlSettingButton.GetComponent<Image>().sprite = controlsWithSteering;
            buttonSteeringControls.SetActive(false);
            steeringWheelsControls.SetActive(true);
            rcMB.ChangeController(2);
        }
        if (changeControlsCounter == 2)
        {
            controlSettingButton.GetComponent<Image>().sprite = controlsWithButton;
            buttonSteeringControls.SetActive(true);
            steeringWheelsControls.SetActive(false);
            changeControlsCounter = 0;
            rcMB.ChangeController(0);
        }

    }

    //Puase Dailoug Buttons
    public void pause_game_play()
    {
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        GP_sound.SetActive(false);
        hide_all_game_play_buttons();
        pause_dailoug.SetActive(true);
        // Slows game time almost to a stop. Scaled-time waits such as the marker's
        // delayed_levelFail effectively stall until resume_game_play restores 1.
        Time.timeScale = 0.0000001f;
        ConsoliGSSUtills.showAd(3);
    }
    public void resume_game_play()
    {
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        GP_sound.SetActive(true);
        Time.timeScale = 1f;
        show_all_game_play_buttons();
        pause_dailoug.SetActive(false);
    }
    public void restart_game_play()
    {
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        Time.timeScale = 1f;
        // Reloads the gameplay scene with Selected_level unchanged, so the same level is played
        // again.
        PlayerPrefs.SetString("Scene", "Level1");
        loadingScreenObject.SetActive(true);
    }
    public void home()
    {
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        Time.timeScale = 1f;
        PlayerPrefs.SetString("Scene", "Main_Menu");
        loadingScreenObject.SetActive(true);
        ConsoliGSSUtills.showAd(1);
    }

    public void level_fail_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            level_complete_or_fail_event = true;
            GP_sound.SetActive(false);
            // Finds and deactivates the shared audio root before the fail sound plays.
            GameObject.Find("All Audio Sources").SetActive(false);
            GameObject.Find("Level Fail Sound").GetComponent<AudioSource>().Play();
            hide_all_game_play_buttons();
            Handheld.Vibrate();
            level_fail.SetActive(true);
            // Freezes game time under the fail dialogue. The complete path leaves the time scale
            // unchanged.
            Time.timeScale = 0.0000001f;
        ConsoliAds.Instance.LogScreen("Level failed");
            ConsoliGSSUtills.showAd(2);
        }
    }
    public void level_complete_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            level_complete_or_fail_event = true;
            // Marks the following level with key "RLevel" plus its number. Completing level 3
            // writes RLevel4 = 1.
            PlayerPrefs.SetInt("RLevel" + (PlayerPrefs.GetInt("Selected_level") + 1), 1);
            GP_sound.SetActive(false);
            Handheld.Vibrate();
            GameObject.Find("Level Complete Sound").GetComponent<AudioSource>().Play();
            hide_all_game_play_buttons();
        ConsoliAds.Instance.LogScreen("Level Complete");
            level_complete.SetActive(true);
            
            ConsoliGSSUtills.showAd(2);
        }
    }
    public void next_button_pressed()
    {
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        // Below level 20, the selected level goes up by one. For example, 7 becomes 8, and the
        // scene "Level1" is loaded again to play it.
        if (PlayerPrefs.GetInt("Selected_level") < 20)
        {
            PlayerPrefs.SetInt("Selected_level", PlayerPrefs.GetInt("Selected_level", 1) + 1);
            selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
            PlayerPrefs.SetString("Scene", "Level1");
            loadingScreenObject.SetActive(true);
        }
        else
        {
            //All Levels completed
            PlayerPrefs.SetString("Coming_From_GP", "Yes");
            // After level 20, LevelManager.GetLockedLevel supplies the level stored as the next
            // selection, and Coming_From_GP is set to "Yes".
            int nextLevelNumber = LevelManager.instance.GetLockedLevel();
            PlayerPrefs.SetInt("Selected_level", nextLevelNumber);
            loadingScreenObject.SetActive(true);
        }
    }
    void loadNextLevel(int levelNumber)
    {
        // Level numbers at or past the array length activate nothing.
        if (totalLevels.Length > levelNumber)
        {
            totalLevels[levelNumber].SetActive(true);
            LevelModel levelModel = totalLevels[levelNumber].GetComponent<LevelModel>();
        }
    }
    public void WatchVideo()
    {
       // Resets whichever RCC_CarControllerV3 FindObjectOfType returns first.
       GameObject.FindObjectOfType<RCC_CarControllerV3>().ResetCar();
    }
}
