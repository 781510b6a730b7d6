using UnityEngine;

/// <summary>
/// The scene that Unity would load from the game's scene file, which is not written: the host
/// builds it with the engine's prefab loader, then lets each root go in order, so GameMgr wakes
/// last, with the UI root and the map rig already there.
/// </summary>
public static class Scene
{
    const string Json = @"{
 ""name"": ""Scene"", ""active"": false,
 ""children"": [
  { ""name"": ""UI Root"", ""layer"": ""UI"", ""children"": [
    { ""name"": ""UICamera"", ""layer"": ""UI"",
      ""components"": [ { ""type"": ""Camera"", ""orthographic"": true, ""orthographicSize"": 960, ""nearClipPlane"": -3000, ""farClipPlane"": 3000,
                          ""cullingMask"": 32, ""depth"": 2, ""clearFlags"": ""Depth"" } ],
      ""children"": [ { ""name"": ""MonsterNames"", ""layer"": ""UI"" } ] } ] },
  { ""name"": ""Title"", ""components"": [ { ""type"": ""TitleManager"" } ] },
  { ""name"": ""PointerBox"", ""components"": [ { ""type"": ""PointerBox"" } ] },
  { ""name"": ""Heros"", ""components"": [ { ""type"": ""HerosControl"" } ] },
  { ""name"": ""Avatar"", ""components"": [ { ""type"": ""MoveAvatar"" } ], ""children"": [
    { ""name"": ""Rig"", ""components"": [ { ""type"": ""PlayerControl"", ""moveAvatar"": ""Avatar"", ""twoXOG"": ""Avatar/Rig/Main Camera"", ""mainCamera"": ""Avatar/Rig/Main Camera"" } ],
      ""children"": [
        { ""name"": ""Main Camera"", ""position"": [0, 60, -60], ""rotation"": [45, 0, 0],
          ""components"": [ { ""type"": ""Camera"", ""cullingMask"": -33 }, { ""type"": ""TwoXOrbitGesture"" } ] } ] } ] },
  { ""name"": ""GameMgr"", ""components"": [
    { ""type"": ""GameMgr"", ""mainCamera"": ""Avatar/Rig/Main Camera"" },
    { ""type"": ""MonoManager"" },
    { ""type"": ""AudioSource"", ""clip"": ""mainClip"" },
    { ""type"": ""SoundMgr"", ""ballClip"": ""ballClip"", ""btnClip"": ""btnClip"", ""catchClip"": ""catchClip"", ""lureClip"": ""lureClip"",
      ""mainClip"": ""mainClip"", ""mainSound"": ""GameMgr"" } ] }
 ]
}";

    public static void Build()
    {
        Transform scene = Object.Instantiate(Resources.Prefab(Json)).transform;
        foreach (Transform root in scene)
            root.parent = null;
        Object.Destroy(scene.gameObject);
    }
}
