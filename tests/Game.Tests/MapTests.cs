/*
 * Plays the main map as a new player, or restarts on the same data. It checks entity counts,
 * spacing and the saved entity list, the stock labels, the GPS dialogs, and the restore after
 * Restart, also under a comma-decimal locale. Then come the lure, taps on creatures, boxes and
 * rivals, and the view drags. Near moves the first entity of a kind next to the hero so Tap can
 * reach it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main map, its restore, the lure, taps on the map and the view.</summary>
public class MapTests : GameTest
{
    [Fact]
    public void MapFillsAndSavesItsEntitiesAndShowsTheStock()
    {
        NewPlayer();
        Do("wait 1");
        // 30 creatures, 20 boxes and 5 rivals, each pair more than 20 units apart.
        Assert.Equal(30, All<Pet>().Length);
        Assert.Equal(20, All<Player>().Length);
        Assert.Equal(5, All<Monster>().Length);
        Entity[] all = All<Entity>();
        for (int i = 0; i < all.Length; i++)
            for (int j = i + 1; j < all.Length; j++)
                Assert.True(Vector3.Distance(all[i].transform.position, all[j].transform.position) > 20);
        // 55 = 30 + 20 + 5: each entity is one non-empty tab-separated entry.
        Assert.Equal(55, PlayerPrefs.GetString("Ash_HerosControlData").Split('\t').Count(s => s != ""));
        // Slot1 of the first skin list gives the Ranger hero, under the Avatar object.
        Assert.Equal("Ranger", PlayerControl.Instance.follow.name);
        Assert.Same(GameObject.Find("Avatar").transform, PlayerControl.Instance.follow.transform.parent);
        Assert.Equal("521", Text("MainUI(Clone)/Cup/Value"));
        Assert.Equal("3", Text("MainUI(Clone)/Balls/Value"));
        Assert.Equal("1", Text("MainUI(Clone)/Lure/Value"));
        Assert.Equal(LocationServiceStatus.Initializing, Input.location.status);

        float before = Host.Resolve("MainUI(Clone)/Compass/Pointer").transform.eulerAngles.z;
        // Two fixes 0.001 degrees of longitude apart turn the compass pointer by more than a
        // degree, without a dialog.
        Do("gps 52.52 13.40", "gps 52.52 13.401");
        Assert.NotEqual(before, Host.Resolve("MainUI(Clone)/Compass/Pointer").transform.eulerAngles.z, 1);
        Assert.Null(Dialog);
    }

    [Fact]
    public void GpsOffTimeoutAndFailureShowDialogs()
    {
        Do("gps off");
        NewPlayer();
        Assert.Equal("Make sure the GPS is open", Dialog);

        // Restart keeps the player data, so only the loading click is needed; the timeout dialog
        // comes after 19 seconds and by 21.
        Restart();
        Do("click LoadingUI(Clone)/Click", "wait 19");
        Assert.Null(Dialog);
        Do("wait 2");
        Assert.Equal("GPS time out", Dialog);

        Restart();
        Do("click LoadingUI(Clone)/Click", "gps fail", "wait 1");
        Assert.Equal("GPS error", Dialog);
    }

    [Fact]
    public void RestartBringsTheMapBackWhereItWas()
    {
        NewPlayer();
        Do("wait 1");
        // Sorting the ParseEntity strings makes creation order irrelevant, and the comma locale
        // checks that the saved numbers read back the same when the culture writes decimals with a
        // comma.
        string[] before = All<Entity>().Select(e => e.ParseEntity()).OrderBy(s => s).ToArray();
        Restart();
        Do("click LoadingUI(Clone)/Click", "wait 1");
        Assert.Equal(before, All<Entity>().Select(e => e.ParseEntity()).OrderBy(s => s).ToArray());

        CommaLocale();
        Restart();
        Do("click LoadingUI(Clone)/Click", "wait 1");
        Assert.Equal(before, All<Entity>().Select(e => e.ParseEntity()).OrderBy(s => s).ToArray());
    }

    [Fact]
    public void LureBringsACreatureNearbyTwoSecondsLater()
    {
        NewPlayer();
        Do("wait 1", "click MainUI(Clone)/Lure");
        // The one lure is spent at once and its effect object appears; the creature arrives two
        // seconds later, within 40 units of the hero.
        Assert.Equal(0, PlayerPrefs.GetInt("Ash_lure"));
        Assert.NotNull(GameObject.Find("shuaguai_xiaobing_(Clone)"));
        Assert.Contains("Sound: lureClip", Log);
        Assert.Equal(30, All<Pet>().Length);
        Do("wait 2");
        Assert.Equal(31, All<Pet>().Length);
        Assert.Null(GameObject.Find("shuaguai_xiaobing_(Clone)"));
        Assert.True(Vector3.Distance(All<Pet>()[30].transform.position, PlayerControl.Instance.follow.transform.position) < 40);

        Do("click MainUI(Clone)/Lure");
        Assert.Equal("No lure", Dialog);
    }

    [Fact]
    public void TapOnACreatureNearOrFar()
    {
        NewPlayer();
        Do("wait 1");
        // 45 units away is too far to tap, while 10 opens the catch screen for that creature.
        Tap(Near<Pet>(new Vector3(0, 0, 45)));
        Assert.Equal("Too far", Dialog);
        Do("click DialogUI(Clone)/OK");

        Pet pet = Near<Pet>(new Vector3(10, 0, 0));
        Tap(pet);
        Assert.True(Shown("CollectUI(Clone)"));
        Assert.False(Shown("MainUI(Clone)"));
        Assert.Equal(((CfgSprites)pet.cfg).name, Text("CollectUI(Clone)/Name"));
    }

    [Fact]
    public void TapOnAnAdBoxGivesALureOnce()
    {
        NewPlayer();
        Do("wait 1");
        // A box plays a rewarded ad, raises lures 1 to 2 and is destroyed.
        Player box = Near<Player>(new Vector3(10, 0, 0));
        Tap(box);
        Assert.Equal("Lure + 1", Dialog);
        Assert.Contains("Ad: rewarded video", Log);
        Assert.Equal(2, PlayerPrefs.GetInt("Ash_lure"));
        Assert.True(box == null);

        // With initializedTypes back at 0, a second box shows Empty Lure Box and the count stays
        // 2.
        AppodealAds.Unity.Common.AppodealState.initializedTypes = 0;
        Do("click DialogUI(Clone)/OK");
        Tap(Near<Player>(new Vector3(-10, 0, 0)));
        Assert.Equal("Empty Lure Box", Dialog);
        Assert.Equal(2, PlayerPrefs.GetInt("Ash_lure"));
    }

    [Fact]
    public void RivalsSayComingSoonAndTheirLabelsFollowThem()
    {
        NewPlayer();
        Do("wait 1");
        Monster rival = Near<Monster>(new Vector3(10, 0, 0));
        Do("wait 0.1");
        Camera ui = PnlMgr.Instance.uiCamera;
        UILabel label = All<UILabel>().First(l => l.text == ((CfgMonsters)rival.cfg).name && l.transform.parent.name == "MonsterNames");
        Vector3 onScreen = PlayerControl.Instance.mainCamera.WorldToScreenPoint(rival.transform.position);
        // After the 0.1 s wait the rival's name label sits at its screen x to within a pixel.
        Assert.Equal(onScreen.x, ui.WorldToScreenPoint(label.transform.position).x, 1);
        Tap(rival);
        Assert.Equal("Coming soon", Dialog);
    }

    [Fact]
    public void DragsTurnAndOrbitTheViewAndGpsWalksTheAvatar()
    {
        NewPlayer();
        Transform rig = GameObject.Find("Avatar/Rig").transform, cam = PlayerControl.Instance.mainCamera.transform;
        // A 60-pixel horizontal drag turns the rig to 60 degrees.
        Do("swipe 200 300 260 300");
        Assert.Equal(60, rig.eulerAngles.y, 1);

        Transform model = PlayerControl.Instance.follow.transform;
        float distance = Vector3.Distance(cam.position, model.position);
        Vector3 before = cam.position;
        // A two-finger swipe moves the camera over 10 units around the hero, at the same distance
        // and still looking at it.
        Do("swipe2 100");
        Assert.Equal(distance, Vector3.Distance(cam.position, model.position), 2);
        Assert.True(Vector3.Distance(before, cam.position) > 10);
        Assert.Equal(0, Quaternion.Angle(cam.rotation, Quaternion.LookRotation(model.position - cam.position)), 1);

        Transform avatar = GameObject.Find("Avatar").transform;
        // The first fix is the origin; 0.001 degrees north is about 111.3 m, so the avatar moves
        // 111.3 units along z and faces yaw 0.
        Do("gps 52.52 13.40");
        Assert.Equal(Vector3.zero, avatar.position);
        Do("gps 52.521 13.40");
        Assert.Equal(111.3f, avatar.position.z, 0);
        Assert.Equal(0, model.eulerAngles.y, 1);
    }
}
