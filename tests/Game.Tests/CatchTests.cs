/*
 * Drives the catch screen through host commands. Each test starts as a new player on the filled
 * map, lures a creature and taps it with LureAndTap, then throws with Throw, whose seed fixes
 * whether the catch draw passes. The tests read back saved player prefs, labels, the ball's flight
 * and return, the capture file and thumbnail, and the webcam and gyro view.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The catch, the catch screen's camera and capture, and the congratulations.</summary>
public class CatchTests : GameTest
{
    /// <summary>
    /// Runs after GameTest's constructor has restarted the game, so NewPlayer plays from the
    /// loading screen, and the second's wait lets the map fill before any lure.
    /// </summary>
    public CatchTests()
    {
        NewPlayer();
        Do("wait 1");
    }

    [Fact]
    public void AHitThatPassesTheChanceCatchesTheCreature()
    {
        Pet pet = LureAndTap();
        CfgSprites cfg = (CfgSprites)pet.cfg;
        Assert.Equal(cfg.name, Text("CollectUI(Clone)/Name"));
        Assert.Equal("3", Text("CollectUI(Clone)/Balls"));

        Throw(2);
        // A throw spends a ball at once, 3 to 2, before the catch is decided.
        Assert.Equal(2, PlayerPrefs.GetInt("Ash_boxnum"));
        Assert.Contains("Sound: ballClip", Log);
        Do("wait 2");
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // see, so this checks the creature was destroyed.
        Assert.True(pet == null);
        // One caught creature saves as its id, then "*1*1*0", then a tab that ends the entry.
        Assert.Equal(cfg.id + "*1*1*0\t", PlayerPrefs.GetString("Ash_spriteInfo"));
        Assert.Equal(100, PlayerPrefs.GetInt("Ash_yaoshui"));
        Assert.Equal(cfg.name + " is caught", Text("CollectUI(Clone)/Caught"));
        // Two seconds after the throw the congratulations are not up yet; three more seconds bring
        // them and hide the catch screen.
        Assert.Null(GameObject.Find("UI Root/UICamera/CongratsUI(Clone)"));

        Do("wait 3");
        Assert.True(Shown("CongratsUI(Clone)"));
        Assert.False(Shown("CollectUI(Clone)"));
        Assert.Equal(cfg.name, Text("CongratsUI(Clone)/Name"));
        Assert.NotNull(Host.Resolve("CongratsUI(Clone)/Model/" + cfg.preName + "(Clone)"));
        Do("click CongratsUI(Clone)/OK");
        Assert.True(Shown("MainUI(Clone)"));
    }

    [Fact]
    public void AMissBringsTheBallBackAndNoBallsAskForAnAd()
    {
        Pet pet = LureAndTap();
        Transform ball = Collect.Instance.pokeball.transform;
        Vector3 rest = ball.position;
        // Seed 1 fails the draw: 1.5 s later the creature is still there and the ball is away, and
        // by 3.5 s the ball is back at rest.
        Throw(1);
        Do("wait 1.5");
        Assert.True(pet != null);
        Assert.NotEqual(rest, ball.position);
        Do("wait 2");
        Assert.Equal(rest, ball.position);

        // Three throws use the three balls; Watch shows after the last, and once that ball lands
        // it stays hidden until the ad adds 3.
        Throw(1);
        Do("wait 3.5");
        Throw(1);
        Assert.True(Shown("CollectUI(Clone)/Watch"));
        Do("wait 3.5");
        Assert.False(ball.gameObject.activeSelf);
        Do("click CollectUI(Clone)/Watch");
        Assert.Equal("Ball + 3", Dialog);
        Assert.Equal("3", Text("CollectUI(Clone)/Balls"));
        Assert.True(ball.gameObject.activeSelf);

        Do("click DialogUI(Clone)/OK", "click CollectUI(Clone)/Exit", "wait 0.1");
        Assert.True(Shown("MainUI(Clone)"));
        Assert.True(Collect.Instance == null);
    }

    [Fact]
    public void OnlyAHeldBallIsThrownOrPutBack()
    {
        // A tap on the resting ball is not a throw: nothing moves and no exception is printed.
        Pet pet = LureAndTap();
        Transform ball = Collect.Instance.pokeball.transform;
        Vector3 rest = ball.position;
        Vector3 p = Collect.Instance.gyroCamera.WorldToScreenPoint(rest);
        int mark = Mark();
        Do("tap " + p.x + " " + p.y, "wait 0.1");
        Assert.DoesNotContain("Exception", Since(mark));
        Assert.Equal(rest, ball.position);

        Throw(1);
        // A swipe that starts away from the ball while it flies spends nothing, so the count stays
        // 2.
        Do("swipe 100 300 100 900");
        Assert.Equal(2, PlayerPrefs.GetInt("Ash_boxnum"));
        Do("wait 1");
        Assert.NotEqual(rest, ball.position);
        // Tapping the ball in flight sends it straight back to rest.
        p = Collect.Instance.gyroCamera.WorldToScreenPoint(ball.position);
        Do("tap " + p.x + " " + p.y);
        Assert.Equal(rest, ball.position);
        Throw(2);
        Do("wait 2");
        Assert.True(pet == null);
    }

    [Fact]
    public void CaptureWritesAPngAndShrinksTheThumbnail()
    {
        LureAndTap();
        Do("click CollectUI(Clone)/Capture");
        // The capture lands in this test's own data folder, so exactly one PNG is expected there.
        string[] files = Directory.GetFiles(dataPath, "*.png");
        Assert.Single(files);
        // The first four bytes of the standard PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(files[0])[..4]);
        Transform thumbnail = Host.Resolve("CollectUI(Clone)/CaptureImg").transform;
        Assert.NotNull(Find<UITexture>("CollectUI(Clone)/CaptureImg").mainTexture);
        // Just after capture the thumbnail is part way through shrinking; a second later its scale
        // is zero.
        Assert.InRange(thumbnail.localScale.x, 0.01f, 0.79f);
        Do("wait 1");
        Assert.Equal(Vector3.zero, thumbnail.localScale);
    }

    [Fact]
    public void CameraButtonShowsTheFeedAndTurnsTheGyroViewOnAndOff()
    {
        Pet pet = LureAndTap();
        Transform view = Collect.Instance.gyroCamera.transform;
        Do("click CollectUI(Clone)/CameraBtn");
        Assert.False(Host.Resolve("CollectUI(Clone)/Background").activeSelf);
        WebCamTexture feed = (WebCamTexture)Find<MeshRenderer>("CollectUI(Clone)/Webcam").material.mainTexture;
        Assert.True(feed.isPlaying);
        Quaternion attitude = Quaternion.Euler(10, 20, 30);
        Input.gyro.attitude = attitude;
        Do("wait 0.1");
        // With the camera on, the view follows the gyro attitude times a 180-degree turn about z,
        // to within a degree.
        Assert.Equal(0, Quaternion.Angle(attitude * new Quaternion(0, 0, 1, 0), view.localRotation), 1);

        Do("click CollectUI(Clone)/CameraBtn");
        Assert.True(Host.Resolve("CollectUI(Clone)/Background").activeSelf);
        Assert.False(Host.Resolve("CollectUI(Clone)/Webcam").activeSelf || feed.isPlaying);
        // With the camera off, a new attitude leaves the view at identity.
        Input.gyro.attitude = Quaternion.Euler(50, 0, 0);
        Do("wait 0.1");
        Assert.Equal(Quaternion.identity, view.localRotation);

        // Turning it on again resumes the same feed, and a catch still works while it runs.
        Do("click CollectUI(Clone)/CameraBtn", "gyro 90 0 0");
        Assert.True(feed.isPlaying);
        Throw(2);
        Do("wait 2");
        Assert.True(pet == null);
    }

    [Fact]
    public void CameraNotAuthorisedShowsThePermissionDialog()
    {
        LureAndTap();
        // The camera off command makes the camera unavailable, so the button only shows the dialog
        // and the view keeps its identity rotation.
        Do("camera off", "click CollectUI(Clone)/CameraBtn");
        Assert.False(Host.Resolve("CollectUI(Clone)/Webcam").activeSelf);
        Assert.Equal("请确认游戏开启了摄像机权限", Dialog);
        Assert.Equal(Quaternion.identity, Collect.Instance.gyroCamera.transform.localRotation);
    }
}
