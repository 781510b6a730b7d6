/*
 * Calls helper code directly in the fresh scene GameTest's constructor starts, without NewPlayer.
 * It searches an instantiated MainUI prefab with FindGrandChild, gives a hero model a new shader,
 * and builds a UIEffect from a JSON prefab. It reads TitleManager lines from the host's screen
 * dump and drives the model display manager's binding, light, field of view and Clear.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>FindGrandChild, ChangeShader, UIEffect, TitleManager and UIModelDisplay.</summary>
public class HelperTests : GameTest
{
    [Fact]
    public void FindGrandChildSearchesEveryLevel()
    {
        Transform root = Object.Instantiate(Resources.Load<GameObject>("UI/MainUI")).transform;
        Assert.Equal("Pointer", root.FindGrandChild("Pointer").name);
        // The deep search returns the same Value object that the explicit path Cup/Value finds.
        Assert.Same(root.Find("Cup/Value"), root.FindGrandChild("Value"));
        Assert.Null(root.FindGrandChild("Nowhere"));
    }

    [Fact]
    public void ChangeShaderGivesEachRendererItsOwnCopy()
    {
        GameObject hero = Object.Instantiate(ConfigMgr.Instance.GetModel("Sage"));
        SkinnedMeshRenderer renderer = hero.GetComponent<SkinnedMeshRenderer>();
        // Reading material gives the renderer its own instance; ChangeShader must then leave yet
        // another material, with the new shader and the given _Color.
        Material before = renderer.material;
        Color grey = new Color(0.5f, 0.5f, 0.5f);
        GameMgr.ChangeShader(hero, grey, "Unlit/Glow");
        Assert.NotSame(before, renderer.sharedMaterial);
        Assert.Equal("Unlit/Glow", renderer.sharedMaterial.shader.name);
        Assert.Equal(grey, renderer.sharedMaterial.GetColor("_Color"));
    }

    [Fact]
    public void UIEffectFollowsTheWidgetsRenderQueue()
    {
        GameObject fx = Object.Instantiate(Resources.Prefab(@"{ ""name"": ""Fx"", ""components"": [ { ""type"": ""UILabel"", ""depth"": 5 }, { ""type"": ""UIEffect"", ""uiWid"": """" } ],
            ""children"": [ { ""name"": ""Spark"", ""active"": false, ""components"": [ { ""type"": ""MeshRenderer"", ""sharedMaterial"": ""spark"" } ] } ] }"));
        Material spark = fx.transform.Find("Spark").GetComponent<Renderer>().sharedMaterial;
        // The asserted queues are 3000 plus the label depth: 5 gives 3005, and after the depth
        // becomes 7 and two frames pass, 3007.
        Assert.Equal(3005, spark.renderQueue);
        fx.GetComponent<UILabel>().depth = 7;
        Host.Frames(2);
        Assert.Equal(3007, spark.renderQueue);
    }

    [Fact]
    public void TitleManagerLinesShowOnScreen()
    {
        TitleManager.Log("Loading tables");
        TitleManager.Log("Done");
        Host.Frames(1);
        // After a frame the logged lines show joined by " | " in one text element.
        Assert.Contains("[Text] Loading tables | Done", Host.Screen());
    }

    [Fact]
    public void ModelDisplayAttachesDetachesLightsAndZooms()
    {
        UIModelDisplayMgr mgr = UIModelDisplayMgr.Instance;
        mgr.CreateUIModelDisplay("Sage", 100, 120, 20, 20, new Vector3(500, 0, 0));
        // The display list is private, so it is read by reflection and keyed by the model name.
        UIModelDisplay display = ((Dictionary<string, UIModelDisplay>)typeof(UIModelDisplayMgr).GetField("uiModelList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mgr))["Sage"];
        GameObject model = Object.Instantiate(ConfigMgr.Instance.GetModel("Sage"));
        // The attached model takes layer 20 and the display's position (500, 0, 0) plus the
        // offset, and the camera stays off until a sprite binds.
        mgr.AttachObject("Sage", "a", model, new Vector3(0, -1.8f, 0));
        Assert.Equal(20, model.layer);
        Assert.Equal(new Vector3(500, -1.8f, 0), model.transform.position);
        Assert.False(display.camera.enabled);

        UIFBXDisplaySprite first = new GameObject("first").AddComponent<UIFBXDisplaySprite>(), second = new GameObject("second").AddComponent<UIFBXDisplaySprite>();
        Assert.True(first.Bind("Sage"));
        Assert.True(second.Bind("Sage"));
        Assert.Same(display.camera.targetTexture, first.mainTexture);
        Assert.Equal(120, first.mainTexture.height);
        // Binds are counted: after the first unbind the display stays attached, shown and
        // rendering for the second, and only the second unbind turns it off.
        first.UnBind();
        Assert.True(display.Attached() && display.root.activeSelf && display.camera.enabled);
        Assert.Null(first.mainTexture);
        second.UnBind();
        Assert.False(display.root.activeSelf || display.camera.enabled);
        Assert.False(new GameObject("third").AddComponent<UIFBXDisplaySprite>().Bind("Nobody"));

        // Without a light object, OpenLight leaves LightState false.
        display.OpenLight();
        Assert.False(display.LightState);
        display.light = new GameObject("light");
        display.OpenLight();
        Assert.True(display.LightState && display.light.activeSelf);
        display.CloseLight();
        Assert.False(display.LightState || display.light.activeSelf);

        mgr.SetUIModelCameraFOV("Sage", 30);
        Assert.Equal(30, display.camera.fieldOfView);
        RenderTexture texture = display.camera.targetTexture;
        mgr.Clear();
        // Unity destroys objects at the end of the frame, so the == null checks come after one
        // frame.
        Host.Frames(1);
        Assert.True(model == null && display.root == null && texture == null);
    }
}
