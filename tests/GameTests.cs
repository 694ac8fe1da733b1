// One test for each thing the game does, then the rules those rest on; each loads the example's "Level1" scene.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    StringWriter output = new StringWriter();

    /// <summary>
    /// Each test gets a new instance, so this clears the prefs and captures Console output. Start
    /// then empties the output, so only lines written after loading are checked.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    void Start(int level)
    {
        Level1.Start(level);
        output.GetStringBuilder().Clear();
    }

    /// <summary>
    /// Commands go through the host's parser, so a test types what a user would.
    /// </summary>
    static void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Command(line);
        }
    }

    static Gameplay_Script_Handler Gsh()
    {
        return Object.FindObjectOfType<Gameplay_Script_Handler>();
    }

    static Desitnation_Marker Marker()
    {
        return Object.FindObjectOfType<Desitnation_Marker>();
    }

    static RCC_Camera Camera()
    {
        return Object.FindObjectOfType<RCC_Camera>();
    }

    static AudioListener Listener()
    {
        // Goes from the camera to the pivot to the listener, the nesting that Build makes.
        return Gsh().main_camera.transform.GetChild(0).GetChild(0).GetComponent<AudioListener>();
    }

    void Park()
    {
        // Guides must be entered in order, since each enables the next. The bar gains 0.4 per
        // second, as the parking test shows, so 2.6 s is past full. The 2 s wait then covers the
        // completion delay.
        Type("enter Destination Guide 1", "enter Destination Guide 2", "enter Destination Guide 3", "enter Destination Final", "stay Destination Final 2.6", "wait 2");
    }

    [Fact]
    public void StartLevel_RestoresSoundShowsLevelAndFollowsItsCarAfterOneSecond()
    {
        PlayerPrefs.SetString("soundToggle", "No");
        Start(4);
        Gameplay_Script_Handler gsh = Gsh();
        // Level 4 uses index 3. A "No" sound pref leaves the listener and toggle off at load. The
        // car starts disabled with the camera free, and between 0.9 and 1.1 s (54 and 66 frames)
        // the camera takes the car and the car is enabled.
        Assert.False(Listener().enabled);
        Assert.False(gsh.soundToggleCheckMark.GetComponent<Toggle>().isOn);
        Assert.True(gsh.totalLevels[4].activeSelf);
        Assert.Same(gsh.rcMB.carControllers[3], gsh.carsUsed[3]);
        Assert.False(gsh.carsUsed[3].enabled);
        SceneManager.Run(0.9f);
        Assert.Null(Camera().playerCar);
        Assert.Equal("Load the car onto the truck", gsh.objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text);
        SceneManager.Run(0.2f);
        Assert.Same(gsh.carsUsed[3].transform, Camera().playerCar);
        Assert.True(gsh.carsUsed[3].enabled);
    }

    [Fact]
    public void ObjectiveOk_HidesDialogAndShowsButtonsTwoSecondsLater()
    {
        Start(1);
        // OK is pressed at 0.1 s. 1.9 s (114 frames) later the buttons are still hidden, and 0.2 s
        // after that they are shown, so they appear about 2 s after OK.
        Type("wait 0.1", "Ok_dailoug_pressed", "wait 1.9");
        Gameplay_Script_Handler gsh = Gsh();
        Assert.False(gsh.objective_dailoug.activeSelf);
        Assert.True(gsh.isCarPos);
        Assert.False(gsh.gp_1.activeSelf);
        Type("wait 0.2");
        Assert.True(gsh.gp_1.activeSelf && gsh.gp_2.activeSelf && gsh.gp_3.activeSelf);
    }

    [Fact]
    public void EscapePausesAndResumeUndoesIt()
    {
        Start(1);
        Type("Ok_dailoug_pressed", "wait 2.1", "key Escape");
        Gameplay_Script_Handler gsh = Gsh();
        Assert.True(gsh.pause_dailoug.activeSelf);
        Assert.False(gsh.gp_1.activeSelf || gsh.GP_sound.activeSelf);
        Assert.True(Time.timeScale < 0.001f);
        Assert.Contains("play Button Sound", output.ToString());
        Assert.Contains("show ad 3", output.ToString());
        Type("resume_game_play");
        Assert.False(gsh.pause_dailoug.activeSelf);
        Assert.True(gsh.gp_1.activeSelf && gsh.GP_sound.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // A crash followed by 3.1 s fails the level with time nearly stopped, and Escape then
        // opens no pause dialog.
        Type("hit Pedestrian", "wait 3.1", "key Escape");
        Assert.False(gsh.pause_dailoug.activeSelf);
        Assert.True(Time.timeScale < 0.001f);
    }

    [Fact]
    public void Restart_LoadsLevel1OnceFourSecondsLater()
    {
        Start(2);
        Gameplay_Script_Handler first = Gsh();
        // Scene is first set to another name, so the check proves that restart wrote "Level1".
        PlayerPrefs.SetString("Scene", "Main_Menu");
        first.restart_game_play();
        Assert.Equal("Level1", PlayerPrefs.GetString("Scene"));
        Assert.True(first.loadingScreenObject.activeSelf);
        // The old handler stays through 4 s (240 frames) and is gone within 0.1 s more. The single
        // match checks that the per-frame load request started only one load.
        SceneManager.Run(4);
        Assert.Same(first, Gsh());
        SceneManager.Run(0.1f);
        Assert.NotSame(first, Gsh());
        Assert.True(Gsh().totalLevels[2].activeSelf);
        Assert.Single(Regex.Matches(output.ToString(), "loading scene Level1"));
        Assert.Single(Regex.Matches(output.ToString(), "scene Level1 loaded"));
    }

    [Fact]
    public void Home_LoadsMainMenu()
    {
        Start(1);
        Type("home");
        Assert.Equal("Main_Menu", PlayerPrefs.GetString("Scene"));
        Assert.Contains("show ad 1", output.ToString());
        Type("wait 4.1");
        // No builder is registered for Main_Menu, so it loads as an empty scene and
        // Gameplay_Script is gone.
        Assert.Contains("scene Main_Menu", output.ToString());
        Assert.Null(GameObject.Find("Gameplay_Script"));
    }

    [Fact]
    public void Settings_ShowsAndHidesTab()
    {
        Start(1);
        Type("settingsButton");
        Assert.True(Gsh().settingsTab.activeSelf);
        Type("settingsButton_Back");
        Assert.False(Gsh().settingsTab.activeSelf);
    }

    [Fact]
    public void SoundToggle_SwitchesListenerAndIsRestoredWhenTheSceneLoadsAgain()
    {
        Start(1);
        Type("toggle");
        Assert.False(Listener().enabled);
        Assert.Same(Gsh().soundOFF, Gsh().soundToggleCheckMark.GetComponent<Image>().sprite);
        Assert.Equal("No", PlayerPrefs.GetString("soundToggle"));
        // The sound-off state survives the reload through the "soundToggle" pref.
        Type("restart_game_play", "wait 4.1");
        Assert.False(Listener().enabled);
        Assert.Same(Gsh().soundOFF, Gsh().soundToggleCheckMark.GetComponent<Image>().sprite);
        Type("toggle");
        Assert.True(Listener().enabled);
        Assert.Same(Gsh().soundOn, Gsh().soundToggleCheckMark.GetComponent<Image>().sprite);
        Assert.Equal("Yes", PlayerPrefs.GetString("soundToggle"));
    }

    [Fact]
    public void ChangeControls_SwitchesToSteeringWheelAndBack()
    {
        Start(1);
        Gameplay_Script_Handler gsh = Gsh();
        Type("changeVehicleControls");
        // Steering sets controller 2, and buttons set it back to 0.
        Assert.Equal(2, gsh.rcMB.controller);
        Assert.Same(gsh.controlsWithSteering, gsh.controlSettingButton.GetComponent<Image>().sprite);
        Assert.True(gsh.steeringWheelsControls.activeSelf);
        Assert.False(gsh.buttonSteeringControls.activeSelf);
        Type("changeVehicleControls");
        Assert.Equal(0, gsh.rcMB.controller);
        Assert.Same(gsh.controlsWithButton, gsh.controlSettingButton.GetComponent<Image>().sprite);
        Assert.False(gsh.steeringWheelsControls.activeSelf);
        Assert.True(gsh.buttonSteeringControls.activeSelf);
    }

    [Fact]
    public void Guides_EachEnablesTheNextAndTheLastEnablesTheFinal()
    {
        Start(1);
        // Children 0 to 3 are Guide 1, Guide 2, Guide 3 and Final, in the order Build added them.
        Transform guides = Marker().destinationGuide_Parent.transform;
        Type("enter Destination Guide 1");
        Assert.Contains("play Ding Sound", output.ToString());
        Assert.False(guides.GetChild(0).gameObject.activeSelf);
        Assert.True(guides.GetChild(1).GetComponent<BoxCollider>().enabled);
        Assert.True(guides.GetChild(2).gameObject.activeSelf);
        Assert.False(guides.GetChild(2).GetComponent<BoxCollider>().enabled);
        Type("enter Destination Guide 2", "enter Destination Guide 3");
        Assert.True(guides.GetChild(3).gameObject.activeSelf);
        Assert.True(guides.GetChild(3).GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void Parking_FillsBarEmptiesOnLeavingAndCompletesTwoSecondsAfterFull()
    {
        Start(5);
        Type("Ok_dailoug_pressed", "wait 2.1", "enter Destination Guide 1", "enter Destination Guide 2", "enter Destination Guide 3");
        Type("enter Destination Final", "stay Destination Final 1");
        Desitnation_Marker marker = Marker();
        // A 1 s stay (60 frames) gives a fill of 0.4.
        Assert.Equal(0.4f, marker.parking_front.fillAmount, 3);
        Type("exit Destination Final");
        Assert.Equal(0, marker.parking_front.fillAmount);
        Assert.False(marker.Parking_filler_bg.enabled);
        Type("enter Destination Final", "stay Destination Final 2.6");
        Assert.Equal(1, marker.parking_front.fillAmount);
        Assert.False(Gsh().gp_1.activeSelf);
        // At 0.4 per second the bar is full 0.1 s before the 2.6 s stay ends. These waits
        // therefore check 1.9 s after full, when the dialog is still hidden, and 2.1 s after full,
        // when it shows.
        Type("wait 1.8");
        Assert.False(Gsh().level_complete.activeSelf);
        Type("wait 0.2");
        Assert.True(Gsh().level_complete.activeSelf);
        // Completing level 5 unlocks level 6.
        Assert.Equal(1, PlayerPrefs.GetInt("RLevel6"));
        foreach (string line in new[] { "vibrate", "play Level Complete Sound", "log screen Level Complete", "show ad 2" })
        {
            Assert.Contains(line, output.ToString());
        }
    }

    [Theory]
    [InlineData("hit Pedestrian")]
    [InlineData("enter Level Fail Trigger")]
    public void Crash_LetsCameraGoForOneSecondAndFailsThreeSecondsLater(string crash)
    {
        Start(1);
        Type("Ok_dailoug_pressed", "wait 2.1", crash);
        Gameplay_Script_Handler gsh = Gsh();
        // The camera lets the car go at once and takes it back within 1.1 s. The fail dialog
        // appears between 1.1 and 3.1 s after the crash.
        Assert.False(gsh.gp_1.activeSelf);
        Assert.Null(Camera().playerCar);
        Type("wait 1.1");
        Assert.NotNull(Camera().playerCar);
        Assert.False(gsh.level_fail.activeSelf);
        Type("wait 2");
        Assert.True(gsh.level_fail.activeSelf);
        Assert.True(Time.timeScale < 0.001f);
        foreach (string line in new[] { "play Level Fail Sound", "vibrate", "log screen Level failed", "show ad 2" })
        {
            Assert.Contains(line, output.ToString());
        }
    }

    [Fact]
    public void WallHits_OnlyTheFourthFailsTheLevel()
    {
        Start(1);
        Type("wait 1.1", "hit Wall", "hit Wall", "hit Wall", "wait 3.1");
        // Each hit removes a quarter, so 1 - 3 × 0.25 = 0.25, and the level is still running after
        // 3.1 s.
        Assert.Equal(0.25f, Marker().HeatthBarfront.fillAmount, 3);
        Assert.False(Gsh().level_fail.activeSelf);
        Assert.NotNull(Camera().playerCar);
        Type("hit Wall", "wait 3.1");
        Assert.True(Gsh().level_fail.activeSelf);
    }

    [Fact]
    public void CompleteAndFail_OnlyTheFirstHappens()
    {
        Start(1);
        Park();
        // The level is already complete, so the pedestrian hit neither fails it nor stops time.
        Type("hit Pedestrian", "wait 3.1");
        Assert.False(Gsh().level_fail.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // A fresh load. This time the failure comes first, and the complete dialog then stays
        // hidden.
        Start(1);
        Type("hit Pedestrian", "wait 3.1");
        Gsh().level_complete_dailoug();
        Assert.False(Gsh().level_complete.activeSelf);
    }

    [Fact]
    public void Next_PlaysTheFollowingLevel()
    {
        Start(3);
        Park();
        Type("next_button_pressed");
        // Level 3 was parked, so next selects level 4.
        Assert.Equal(4, PlayerPrefs.GetInt("Selected_level"));
        Type("wait 4.1");
        Assert.True(Gsh().totalLevels[4].activeSelf);
    }

    [Theory]
    [InlineData(7, 7)]
    [InlineData(0, 1)]
    public void NextAfterTheLastLevel_PlaysTheFirstLockedLevel(int locked, int expected)
    {
        // Unlocks every level from 2 to 20 except the locked one. GetLockedLevel then returns the
        // first locked level, here 7. When none is locked it returns 1, since locked = 0 marks no
        // level in that range.
        for (int level = 2; level <= 20; level++)
        {
            PlayerPrefs.SetInt("RLevel" + level, level == locked ? 0 : 1);
        }
        Start(20);
        Type("level_complete_dailoug", "next_button_pressed");
        Assert.Equal("Yes", PlayerPrefs.GetString("Coming_From_GP"));
        Assert.Equal(expected, PlayerPrefs.GetInt("Selected_level"));
        Type("wait 4.1");
        Assert.True(Gsh().totalLevels[expected].activeSelf);
    }

    [Fact]
    public void WatchVideo_ResetsTheActiveCar()
    {
        Start(2);
        Type("WatchVideo");
        // Level 2's car is the object named Car 2.
        Assert.Contains("reset car Car 2", output.ToString());
    }

    [Fact]
    public void RateUs_OpensTheAddressFromConsoliAds()
    {
        Start(1);
        Type("rateUSButton");
        // Build set this address on ConsoliAds.
        Assert.Contains("open URL " + ConsoliAds.Instance.RateUsURL(), output.ToString());
    }

    [Fact]
    public void CountDown_FillsTheRing()
    {
        Start(1);
        // set turns the isCountDown field on, and after 1 s the ring stands at 0.2.
        Type("set isCountDown", "wait 1");
        Assert.Equal(0.2f, Marker().CountDownTime.fillAmount, 3);
    }
}
