/*
 * Drives the game the way a player would: each test sends text commands through Game.Launch and
 * Game.Run, then checks both what was printed to the console and the state of scene objects looked
 * up by name. xUnit builds a new GameTests for every test, so the constructor resets the saved
 * prefs, the UI culture and the console capture before each one. Play starts a fresh launch, and
 * Type continues the running one. Both clear the shared writer first, so each returns only its own
 * output. Find, Z and SpriteOf read Engine.objects, so they only see a scene after Play has
 * launched one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene, the prefs file and the console are shared, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the start's scene and commands, as a player would type them.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Receives everything the game writes to Console once the constructor redirects it there.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Settings saved by an earlier test, such as the drive mode or an unlocked car, would
        // otherwise leak into this one. File.Delete does nothing when the file is absent.
        File.Delete("PlayerPrefs.txt");
        // The invariant culture gives the English texts and no start-screen sprite, which is the
        // baseline the first test checks before switching to ru-RU.
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        Console.SetOut(output);
    }

    /// <summary>
    /// Launches the game and types the lines; returns all it printed.
    /// </summary>
    string Play(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        // A second Play within the same test relaunches over the same prefs file, which is how
        // persistence across launches is tested.
        Game.Launch();
        // The bool that Run returns is ignored here. Only the escape test reads it.
        Array.ForEach(lines, line => Game.Run(line));
        return output.ToString();
    }

    /// <summary>
    /// Types the lines into the running game; returns what they printed.
    /// </summary>
    string Type(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        Array.ForEach(lines, line => Game.Run(line));
        return output.ToString();
    }

    static GameObject Find(string name)
    {
        // First throws when no object has the name, and returns the earliest match when several
        // share it. For that reason the second cabin's dials are reached through
        // SFun.getChildGameObject.
        return Engine.objects.First(o => o.name == name);
    }

    static float Z(string name)
    {
        return Find(name).transform.rotation.eulerAngles.z;
    }

    static string SpriteOf(string name)
    {
        // Gives null when the Image has no sprite, which is what the invariant-culture start
        // screen is expected to show.
        return Find(name).GetComponent<Image>().sprite?.name;
    }

    [Fact]
    public void LaunchShowsTheStartScreenInThePhonesLanguage()
    {
        string printed = Play();
        Assert.True(Find("startScreen").activeInHierarchy);
        Assert.False(Find("tutorMenu").activeSelf);
        Assert.Equal("Yes", Find("oktext").GetComponent<Text>().text);
        Assert.Contains("video", Find("text").GetComponent<Text>().text);
        Assert.Null(SpriteOf("startScreen"));
        Assert.DoesNotContain("ad:", printed);

        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        Play();
        Assert.Equal("Да", Find("oktext").GetComponent<Text>().text);
        Assert.Equal("russian", SpriteOf("startScreen"));
    }

    [Fact]
    public void ScreensFollowTheTapsWithAnInterstitialOnEverySecondChange()
    {
        // Counting screen changes: StartGame is the first (no ad), setCar 1 the second (ad),
        // escape the third (none) and StartGame the fourth (ad).
        Assert.DoesNotContain("ad: interstitial", Play("StartGame"));
        Assert.False(Find("startScreen").activeSelf);
        Assert.Contains("ad: interstitial", Type("setCar 1"));
        Assert.False(Find("chooseMenu").activeSelf);
        Assert.DoesNotContain("ad: interstitial", Type("escape"));
        Assert.True(Find("startScreen").activeSelf);
        Assert.Contains("ad: interstitial", Type("StartGame"));
    }

    [Fact]
    public void ALockedCarShowsOnlyThePopupUntilTheVideoUnlocksIt()
    {
        // Car 2 is locked, so selecting it prints no sound and shows the popup instead of the car.
        Assert.DoesNotContain("sound", Play("StartGame", "setCar 2"));
        Assert.True(Find("popup").activeSelf);
        Assert.False(Find("car").activeSelf);

        Assert.Contains("ad: rewarded video", Type("ShowVideo"));
        Assert.False(Find("popup").activeSelf);
        Assert.False(Find("choose2_lock").activeSelf);
        Type("setCar 2");
        Assert.True(Find("car").activeSelf);
        Assert.Equal(Color.red, Find("body").GetComponent<MeshRenderer>().materials[0].color);
        // Once the car is unlocked, a further ShowVideo plays no rewarded video.
        Assert.DoesNotContain("rewarded video", Type("ShowVideo"));

        // The unlock survives a relaunch because it is stored in the prefs file.
        Play("StartGame");
        Assert.False(Find("choose2_lock").activeSelf);
    }

    [Fact]
    public void TheEngineStartsTwoSecondsAfterItsPressAndIgnoresPressesMeanwhile()
    {
        // 1.9 s after setCar the engine is still off, and the extra 0.1 s reaches the 2 s start
        // delay.
        Assert.Contains("sound: start_1", Play("StartGame", "setCar 1", "wait 1.9"));
        Assert.False(MainController.instance.engineOn);
        Type("wait 0.1");
        Assert.True(MainController.instance.engineOn);

        Assert.Contains("sound: start_1 stops", Type("CheckEnngine"));
        Assert.False(MainController.instance.engineOn);
        Assert.Equal("engineOffSprite", SpriteOf("engine"));
        // The first press starts the 2 s delay. The press one second later is ignored and prints
        // nothing, and the engine is on one further second later.
        Type("CheckEnngine", "wait 1");
        Assert.DoesNotContain("sound", Type("CheckEnngine"));
        Type("wait 1");
        Assert.True(MainController.instance.engineOn);
    }

    [Fact]
    public void GasDrivesTheDialsTheBrakeStopsWithoutReversingAndRDrivesBackward()
    {
        Play("StartGame", "setCar 1", "wait 2", "GasDown", "wait 3");
        CarController car = Find("car").GetComponent<CarController>();
        Assert.True(car.CurrentSpeed > 20);
        Assert.True(car.transform.position.z > 5);
        // Speed dial angle is 40 minus five degrees per speed unit, so a speed of 30 gives -110.
        // The tachometer is -37 minus 200 per unit of RevsFactor. Both are checked to within a
        // degree.
        Assert.InRange(Z("speed_arrow") - (40 - car.CurrentSpeed * 5), -1, 1);
        Assert.InRange(Z("taho_arrow") - (-37 - car.RevsFactor * 200), -1, 1);

        Type("GasUp", "StopDown");
        float stopped = car.transform.position.z;
        // 200 frames of 0.02 s span four seconds. Z must never decrease, so braking brings the car
        // to rest without rolling it backward.
        for (int frame = 0; frame < 200; frame++)
        {
            Type("wait 0.02");
            Assert.True(car.transform.position.z >= stopped);
            stopped = car.transform.position.z;
        }
        Assert.Equal(0, car.CurrentSpeed);

        // CheckLever switches to reverse, so the same gas pedal now gives negative speed and
        // smaller z.
        Type("StopUp", "CheckLever", "GasDown", "wait 2");
        Assert.Equal("leverRSprite", SpriteOf("lever"));
        Assert.True(car.CurrentSpeed < -10);
        Assert.True(car.transform.position.z < stopped);
        // With the engine off, ten seconds are enough for the reversing car to coast to exactly
        // zero.
        Type("CheckEnngine", "wait 10");
        Assert.Equal(0, car.CurrentSpeed);

        // The second car must be unlocked with ShowVideo before setCar 2 shows it. Its cabin's
        // dials use the offsets -50 and -44 instead of 40 and -37.
        Play("StartGame", "setCar 2", "ShowVideo", "setCar 2", "wait 2", "GasDown", "wait 2");
        car = Find("car").GetComponent<CarController>();
        GameObject cabin2 = Find("cabin2");
        Assert.InRange(SFun.getChildGameObject(cabin2, "speed_arrow").transform.rotation.eulerAngles.z - (-50 - car.CurrentSpeed * 5), -1, 1);
        Assert.InRange(SFun.getChildGameObject(cabin2, "taho_arrow").transform.rotation.eulerAngles.z - (-44 - car.RevsFactor * 200), -1, 1);
    }

    [Fact]
    public void ArrowsSteerAndReturnToTheMiddle()
    {
        Play("StartGame", "setCar 1", "wait 2", "GasDown", "wait 2", "LeftDown", "wait 1");
        // The last argument is xUnit's decimal-place precision, not a tolerance in degrees.
        Assert.Equal(180, Z("wheel_inner"), 3);
        Assert.True(Find("car").transform.rotation.eulerAngles.y < -2);
        // One second after the arrow is released, the inner wheel is back at zero.
        Type("LeftUp", "wait 1");
        Assert.Equal(0, Z("wheel_inner"), 3);
    }

    [Fact]
    public void TiltSteersInTiltMode()
    {
        // ChangeType 2 selects tilt mode. The 2.02 s wait covers the engine start delay plus one
        // frame.
        Play("StartGame", "setCar 1", "ChangeType 2", "tilt 0.25", "wait 2.02");
        Assert.Equal(-90, Z("wheel_inner"), 3);
    }

    [Fact]
    public void TheWheelSteersClampsAtHalfATurnAndSnapsBack()
    {
        // Dragging from (1,0) to (0,1) sweeps a quarter turn, giving 90 degrees on both wheel
        // images.
        Play("StartGame", "setCar 1", "ChangeType 1", "wait 2", "touch 1 0", "drag 0 1", "wait 0.02");
        Assert.Equal(90, Z("wheel"), 3);
        Assert.Equal(90, Z("wheel_inner"), 3);
        // Continuing through (-1,0) to (0,-1) would add another half turn, but the wheel stops at
        // 180.
        Type("drag -1 0", "drag 0 -1");
        Assert.Equal(180, Z("wheel"), 3);
        Type("release", "wait 0.02");
        Assert.Equal(0, Z("wheel"));
        Assert.Equal(0, Z("wheel_inner"));
    }

    [Fact]
    public void TheDriveModeIsSavedForTheNextLaunch()
    {
        // The first launch stores wheel mode, and the second launch, without ChangeType, must come
        // up in it.
        Play("StartGame", "setCar 1", "ChangeType 1");
        Play("StartGame", "setCar 1");
        Assert.True(Find("wheel").activeSelf);
        Assert.False(Find("icons_steer").activeSelf);
        Assert.Equal("wheelOnSprite", SpriteOf("icon_wheel"));
    }

    [Fact]
    public void ChangeCamSwitchesBetweenCockpitAndChaseView()
    {
        Play("StartGame", "setCar 1", "ChangeCam");
        Assert.True(Find("cabin1").activeSelf);
        Assert.True(Find("cameraIn").activeSelf);
        Assert.False(Find("car_body").activeSelf);
        Assert.False(Find("Main").GetComponent<Camera>().enabled);
        Type("ChangeCam");
        Assert.False(Find("cabin1").activeSelf);
        Assert.True(Find("car_body").activeSelf);
        Assert.True(Find("Main").GetComponent<Camera>().enabled);
    }

    [Fact]
    public void TheHornSoundsAndTheBrakeOnlyWithTheEngineOn()
    {
        // The horn plays right after setCar, before the engine has started. The brake sound
        // appears only after the 2 s start.
        Assert.Contains("sound: horn_1", Play("StartGame", "setCar 1", "beepButton"));
        Assert.DoesNotContain("tormoz", Type("StopDown"));
        Assert.Contains("sound: tormoz", Type("wait 2", "StopDown"));
    }

    [Fact]
    public void BackResetsTheRunOnTheWayToTheStartScreenAndQuitsFromThere()
    {
        Play("StartGame", "setCar 1", "wait 2", "GasDown", "wait 2");
        Transform obstacle = Find("obstacle1").transform;
        Vector3 obstacleStart = obstacle.position;
        // Moving the obstacle lets the test confirm that escape restores its starting position.
        obstacle.position = new Vector3(9, 0, 9);
        string printed = Type("escape");
        Assert.Contains("sound: start_1 stops", printed);
        Assert.DoesNotContain("quit", printed);
        Assert.True(Find("startScreen").activeSelf);
        Assert.False(Find("car").activeSelf);
        Assert.Equal(new Vector3(), Find("car").transform.position);
        Assert.Equal(obstacleStart, obstacle.position);

        Type("StartGame", "setCar 1", "wait 0.02");
        Assert.Equal(0, Find("car").GetComponent<CarController>().CurrentSpeed);
        // Escape from the drive returns true. The second escape, from the start screen, returns
        // false and prints quit as its last line.
        Assert.True(Game.Run("escape"));
        Assert.False(Game.Run("escape"));
        Assert.EndsWith("quit" + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void MoreOpensThePublishersStorePage()
    {
        Assert.Contains("url: market://search?q=pub:SelteMex", Play("More"));
    }

    [Fact]
    public void ToastsAlertsAndTheirButtonsReachAndroidExtrasOnlyWhileItIsActive()
    {
        Assert.Contains("toast: hello", Play("showToast hello"));
        Assert.Contains("alert: Quit? [Yes] [No]", Type("showAlertDialog Quit? Yes No"));
        Assert.Contains("log: positive clicked", Type("ok"));
        Assert.Contains("log: negative clicked", Type("showAlertDialog Quit? Yes No", "cancel"));
        // With androidExtras inactive, the alert buttons no longer log.
        Find("androidExtras").SetActive(false);
        Assert.DoesNotContain("log:", Type("showAlertDialog Sure? Yes", "ok"));
    }

    [Fact]
    public void TheChaseCameraTurnsSlowlyTowardTheMotionAndTheCockpitCameraSitsOnTheCar()
    {
        // Reverse is selected before gas, so the car moves backward. After three seconds the chase
        // camera's yaw has turned only partway, between 90 and 175 degrees.
        Play("StartGame", "setCar 1", "wait 2", "CheckLever", "GasDown", "wait 3");
        Transform car = Find("car").transform;
        Transform camera = Find("followCamera").transform;
        Assert.InRange(Math.Abs(camera.rotation.eulerAngles.y), 90, 175);
        Type("ChangeCam", "wait 0.02");
        Assert.Equal(car.position, camera.position);
        Assert.Equal(car.rotation.eulerAngles.y, camera.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void GOStackHandsOutFreeCopiesAndGrowsWhenAllAreInUse()
    {
        GameObject parent = new GameObject("pool");
        GameObject template = new GameObject("coin");
        // The template is copied under the parent. Get hands back an inactive copy and keeps
        // returning the same one until it is activated.
        GOStack stack = new GOStack(parent, template, 2);
        GameObject first = stack.Get();
        Assert.Equal("coin(Clone)", first.name);
        Assert.False(first.activeSelf);
        Assert.Same(parent.transform, first.transform.parent);
        Assert.Same(first, stack.Get());

        first.SetActive(true);
        GameObject second = stack.Get();
        Assert.NotSame(first, second);
        second.SetActive(true);
        // With both copies active, Get creates another one, and that new copy comes back already
        // active.
        GameObject grown = stack.Get();
        Assert.True(grown.activeSelf);

        // Reset deactivates every copy, including the grown one.
        stack.Reset();
        Assert.False(first.activeSelf);
        Assert.False(grown.activeSelf);
    }
}
