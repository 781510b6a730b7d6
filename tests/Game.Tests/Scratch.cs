using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Scratch : GameTest
{
    readonly ITestOutputHelper o;
    public Scratch(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Flight()
    {
        NewPlayer();
        Do("click MainUI(Clone)/Lure", "wait 2.5");
        var pet = Object.FindObjectsOfType<Pet>()[30];
        var p = PlayerControl.Instance.mainCamera.WorldToScreenPoint(pet.GetComponent<Collider>().bounds.center);
        Do("tap " + p.x + " " + p.y);
        var ball = Collect.Instance.pokeball.transform;
        var cam = Collect.Instance.gyroCamera;
        o.WriteLine("ball " + ball.position + " screen " + cam.WorldToScreenPoint(ball.position) + " cam " + cam.transform.position);
        Do("swipe 540 590 540 1200");
        for (int i = 0; i < 80; i++) {
            Host.Frames(1);
            var bte = Collect.Instance.ballTriggerEnter;
            var sc = bte.GetComponent<SphereCollider>();
            o.WriteLine(i + " ball " + (ball.position - cam.transform.position) + " sphere " + (sc.bounds.center - cam.transform.position) + " r " + sc.radius + " " + bte.IsSuccess);
        }
        o.WriteLine(Log.Substring(Log.Length - 1000));
    }
}
