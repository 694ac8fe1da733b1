// The gameplay scene "Level1", built in code as the scene file holds it, and its start as the level menu makes it.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Level1
{
    /// <summary>
    /// Build is registered before loading because LoadScene builds only scenes found in
    /// SceneManager.builders. It stays registered, so each later load of "Level1", such as a
    /// restart, builds the whole scene afresh.
    /// </summary>
    public static void Start(int level)
    {
        PlayerPrefs.SetInt("Selected_level", level);
        PlayerPrefs.SetString("Scene", "Level1");
        SceneManager.builders["Level1"] = Build;
        SceneManager.LoadScene("Level1");
    }

    /// <summary>
    /// A child added under an inactive parent is inactive in the hierarchy whatever its own flag. A
    /// root object is woken by LoadScene only if it is active.
    /// </summary>
    static GameObject Add(string name, GameObject parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.SetParent(parent.transform);
        }
        gameObject.SetActive(active);
        return gameObject;
    }

    static Image AddImage(string name, Sprite sprite = null)
    {
        Image image = Add(name).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// Runs inside LoadScene, so SetActive here wakes nothing. Active roots wake right after this
    /// returns, and each inactive dialog or level wakes when it is first activated.
    /// </summary>
    static void Build()
    {
        ConsoliAds.Instance.rateUsURL = "https://play.google.com/store/apps/details?id=com.example.carparking";
        GameObject script = Add("Gameplay_Script");
        Gameplay_Script_Handler gsh = script.AddComponent<Gameplay_Script_Handler>();
        script.AddComponent<LevelManager>();

        gsh.objective_dailoug = Add("Objective Dialog", null, false);
        for (int i = 0; i < 2; i++)
        {
            // The tests read the objective from the second panel's Text, through
            // GetChild(1).GetChild(0).
            Add("Objective Text " + i, Add("Objective Panel " + i, gsh.objective_dailoug)).AddComponent<Text>();
        }
        gsh.gp_1 = Add("gp_1", null, false);
        gsh.gp_2 = Add("gp_2", null, false);
        gsh.gp_3 = Add("gp_3", null, false);
        gsh.main_camera = Add("Main Camera");
        gsh.main_camera.AddComponent<RCC_Camera>();
        // The listener sits two levels below the camera, and the tests reach it by
        // GetChild(0).GetChild(0), so this nesting must stay.
        Add("Audio Listener", Add("Camera Pivot", gsh.main_camera)).AddComponent<AudioListener>();
        gsh.loadingScreenObject = Add("Loading Screen", null, false);
        gsh.loadingScreenObject.AddComponent<LaunchScene>();
        // Only active objects get Update, so the load request, repeated every frame, starts only
        // once the loading screen is shown.
        gsh.loadingScreenObject.AddComponent<LoadingAnimation>();
        gsh.pause_dailoug = Add("Pause Dialog", null, false);
        gsh.level_fail = Add("Level Fail Dialog", null, false);
        gsh.level_complete = Add("Level Complete Dialog", null, false);
        gsh.settingsTab = Add("Settings Tab", null, false);
        gsh.GP_sound = Add("GP_sound");

        gsh.controlsWithButton = new Sprite { name = "controlsWithButton" };
        gsh.controlsWithSteering = new Sprite { name = "controlsWithSteering" };
        gsh.soundOn = new Sprite { name = "soundOn" };
        gsh.soundOFF = new Sprite { name = "soundOFF" };
        gsh.soundToggleCheckMark = AddImage("Sound Toggle", gsh.soundOn).gameObject;
        gsh.soundToggleCheckMark.AddComponent<Toggle>();
        gsh.controlSettingButton = AddImage("Control Setting Button", gsh.controlsWithButton).gameObject;
        gsh.steeringWheelsControls = Add("Steering Wheel Controls", null, false);
        gsh.buttonSteeringControls = Add("Button Controls");

        Image fillerBackground = AddImage("Parking Filler BG");
        // The image is disabled but its object stays active. The countdown image below starts
        // empty at fill 0 instead of the default 1.
        fillerBackground.enabled = false;
        Image parkingFront = AddImage("Parking Front");
        parkingFront.enabled = false;
        Image healthBar = AddImage("Health Bar");
        Image countDown = AddImage("Count Down");
        countDown.fillAmount = 0;
        GameObject preLevelFail = Add("Pre Level Fail Dialogue", null, false);
        foreach (string sound in new[] { "Button Sound", "Ding Sound", "Level Fail Sound", "Level Complete Sound" })
        {
            // Play prints the object's name, so these names are what the tests find, as in "play
            // Ding Sound".
            Add(sound).AddComponent<AudioSource>();
        }
        Add("All Audio Sources").AddComponent<AudioSource>();

        gsh.rcMB = Add("RCC Mobile Buttons").AddComponent<RCC_MobileButtons>();
        gsh.rcMB.carControllers = new RCC_CarControllerV3[20];
        gsh.carsUsed = new RCC_CarControllerV3[20];
        gsh.totalLevels_INGP = 20;
        // One slot more than there are levels, so totalLevels[n] is Level n for n from 1 to 20 and
        // slot 0 stays null. The car arrays use n - 1, so Car 4 is carControllers[3].
        gsh.totalLevels = new GameObject[21];
        for (int n = 1; n <= 20; n++)
        {
            // Every level starts inactive, so its car, guides and triggers can't be found, touched
            // or woken until that level is activated.
            GameObject level = Add("Level " + n, null, false);
            level.AddComponent<LevelModel>();
            gsh.totalLevels[n] = level;
            GameObject car = Add("Car " + n, level);
            gsh.rcMB.carControllers[n - 1] = car.AddComponent<RCC_CarControllerV3>();
            Desitnation_Marker marker = car.AddComponent<Desitnation_Marker>();
            marker.destinationGuide_Parent = Add("Destination Guides", level);
            for (int i = 1; i <= 4; i++)
            {
                // i <= 2 leaves guides 1 and 2 active, and only guide 1's collider is on. So at
                // first only Destination Guide 1 can be entered: i = 3 gives an inactive
                // Destination Guide 3 with its collider off.
                GameObject guide = Add(i < 4 ? "Destination Guide " + i : "Destination Final", marker.destinationGuide_Parent, i <= 2);
                guide.AddComponent<BoxCollider>().enabled = i == 1;
                // Overwritten on each pass, so after the loop it holds Destination Final.
                marker.finalParkingSpot = guide;
            }
            marker.finalParkingSpot.tag = "Destination Final";
            // All twenty markers share these images and the pre-fail dialog.
            marker.Parking_filler_bg = fillerBackground;
            marker.parking_front = parkingFront;
            marker.HeatthBarfront = healthBar;
            marker.CountDownTime = countDown;
            marker.PreLevelFailDialogue = preLevelFail;
            Add("Wall", level).AddComponent<BoxCollider>().gameObject.tag = "Level Fail Trigger";
            Add("Pedestrian", level).AddComponent<BoxCollider>().gameObject.tag = "Character Hit Trigger";
            Add("Level Fail Trigger", level).AddComponent<BoxCollider>();
        }
    }
}

// The loading screen's animation: its event calls LoadSceneRequest every frame.
public class LoadingAnimation : MonoBehaviour
{
    void Update()
    {
        GetComponent<LaunchScene>().LoadSceneRequest();
    }
}
