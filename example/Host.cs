/*
 * Drives the game from text commands on a fixed clock. Start resets the engine, sets where player
 * data goes, builds the scene and runs its first frames. Do turns one command line into touches, a
 * key, device readings, a panel opening or a screen listing, then advances a set number of frames.
 * Frame puts touches on Input for exactly one frame and clears them afterwards. Resolve reads
 * paths that PathOf writes, both starting below UI Root/UICamera, so a path printed by screen can
 * be passed back to click or type.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine player's part: builds the scene, runs frames on the simulated clock and turns
/// typed commands into taps, swipes, keys and device readings. The tests drive the game through it.
/// </summary>
public static class Host
{
    /// <summary>
    /// Printed for any command word not matched below, including "help".
    /// </summary>
    public const string Help = @"Commands:
  click <path>            tap a widget by the path that 'screen' prints
  type <path> <text>      type into an input field
  tap <x> <y>             press the screen at a point for a frame (creatures, boxes, rivals)
  swipe <x1> <y1> <x2> <y2>  one-finger swipe (the ball; turning the map)
  swipe2 <dx>             two-finger sideways drag (orbits the map view)
  key escape              the back key
  gps <lat> <lon>         a new GPS fix; gps off: GPS switched off; gps fail: GPS fails
  camera off              refuse the camera permission
  gyro <x> <y> <z>        turn the phone to that attitude, in Euler degrees (at rest: gyro 90 0 0)
  open <panel>            open a panel by its UIPnlName (e.g. BattleTeamUI)
  wait <seconds>          let time pass
  screen                  what the player sees
  quit";

    /// <summary>Frames run after every command, a sixth of a second.</summary>
    const int FramesPerCommand = 10;

    /// <summary>
    /// Looked up by name on every read, so the scene must already be built.
    /// </summary>
    static Transform UICameraTransform { get { return GameObject.Find("UI Root/UICamera").transform; } }

    public static void Start(string dataPath)
    {
        Engine.Reset();
        Application.persistentDataPath = dataPath;
        Scene.Build();
        // Runs the first frames so the scene's components have started before the first command
        // arrives.
        Frames(FramesPerCommand);
    }

    public static void Frames(int count)
    {
        // Stops early once the game has quit, so a long wait after a quit runs no further frames.
        for (int i = 0; i < count && !Engine.quit; i++)
            Engine.Frame();
    }

    static void Frame(params Touch[] touches)
    {
        Input.SetTouches(touches);
        Frames(1);
        // Clearing the touches means the next frame sees no fingers, so a press lasts exactly one
        // frame.
        Input.SetTouches();
    }

    static Touch Finger(int id, Vector2 position, Vector2 delta, TouchPhase phase)
    {
        return new Touch { fingerId = id, position = position, deltaPosition = delta, phase = phase };
    }

    /// <summary>A press at p, moved to q over a few frames, then lifted where it stopped; with a
    /// second finger at an offset from the first, a two-finger drag.</summary>
    static void Drag(Vector2 p, Vector2 q, Vector2? second = null)
    {
        // Eight Moved frames between the Began and Ended frames, so a drag takes ten frames.
        const int steps = 8;
        Touch[] Fingers(Vector2 at, Vector2 delta, TouchPhase phase)
        {
            Touch first = Finger(0, at, delta, phase);
            // The second finger keeps its fixed offset and gets the same delta, so both fingers
            // move equally.
            return second == null ? new[] { first } : new[] { first, Finger(1, at + second.Value, delta, phase) };
        }
        Frame(Fingers(p, Vector2.zero, TouchPhase.Began));
        Vector2 last = p;
        for (int i = 1; i <= steps; i++)
        {
            // Example: p=(0,0) and q=(80,0) give points at x=10, 20 … 80, each with a delta of
            // (10,0).
            Vector2 now = p + (q - p) * ((float)i / steps);
            Frame(Fingers(now, now - last, TouchPhase.Moved));
            last = now;
        }
        Frame(Fingers(q, Vector2.zero, TouchPhase.Ended));
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs one command line, then a few frames (or the time asked for).</summary>
    public static void Do(string line)
    {
        // Runs of spaces give no empty words, and a blank line does nothing and runs no frames.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        switch (w[0])
        {
            case "click":
                // An unknown path throws from Resolve, and Click returns false for a widget that
                // is inactive or has no onClick.
                if (!UICamera.Click(Resolve(w[1])))
                    Console.WriteLine("Nothing to click at " + w[1]);
                break;
            case "type":
                // Keeps everything after the path, including inner spaces. Example: "type P/In my
                // name" finds the path at index 5 and skips its 4 characters, leaving "my name".
                Resolve(w[1]).GetComponent<UIInput>().value = line.Trim().Substring(line.Trim().IndexOf(w[1]) + w[1].Length).Trim();
                break;
            case "tap":
                Vector2 at = new Vector2(F(w[1]), F(w[2]));
                // Only a Began touch for one frame is sent, with no Moved or Ended phase after it.
                Frame(Finger(0, at, Vector2.zero, TouchPhase.Began));
                break;
            case "swipe":
                Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])));
                break;
            case "swipe2":
                // Example: "swipe2 100" drags from (340,960) to (440,960), with the second finger
                // 400 pixels to the right of the first.
                Drag(new Vector2(340, 960), new Vector2(340 + F(w[1]), 960), new Vector2(400, 0));
                break;
            case "key":
                // Whatever word follows "key", the back key is pressed.
                Input.PressKey(KeyCode.Escape);
                break;
            case "gps":
                if (w[1] == "off")
                {
                    Input.location.isEnabledByUser = false;
                    Input.location.Stop();
                }
                else if (w[1] == "fail")
                    Input.location.status = LocationServiceStatus.Failed;
                else
                    Input.location.Fix(F(w[1]), F(w[2]));
                break;
            case "camera":
                // Any word other than "off" grants the permission again.
                Application.webCamAuthorized = w[1] != "off";
                break;
            case "gyro":
                Input.gyro.attitude = Quaternion.Euler(F(w[1]), F(w[2]), F(w[3]));
                break;
            case "open":
                // The name must match an enum member's spelling exactly, or Enum.Parse throws.
                PnlMgr.Instance.Open((UIPnlName)Enum.Parse(typeof(UIPnlName), w[1]));
                break;
            case "wait":
                // Sixty frames per second, so "wait 0.5" runs 30 frames. The return skips the
                // usual frames after the command.
                Frames((int)Math.Round(F(w[1]) * 60));
                return;
            case "screen":
                Console.Write(Screen());
                // Looking, quitting and unknown commands return before the frames below, so the
                // game does not advance.
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                Console.WriteLine(Help);
                return;
        }
        // Ten frames at the fixed 1/60-second step.
        Frames(FramesPerCommand);
    }

    /// <summary>A widget's path below UI Root/UICamera; [k] tells same-named siblings apart.</summary>
    static string PathOf(Transform t)
    {
        string path = "";
        // Climbs from the widget up to UICamera, putting each name in front of the path built so
        // far.
        for (; t != null && t.name != "UICamera"; t = t.parent)
        {
            // index is this node's position among siblings that share its name, and same is how
            // many of them there are.
            int index = 0, same = 0;
            foreach (Transform sibling in t.parent)
                if (sibling.name == t.name)
                {
                    if (sibling == t)
                        index = same;
                    same++;
                }
            // Example: the third of three children named Item becomes "Item[2]". A uniquely named
            // child gets no bracket.
            path = t.name + (same > 1 ? "[" + index + "]" : "") + (path == "" ? "" : "/" + path);
        }
        return path;
    }

    public static GameObject Resolve(string path)
    {
        Transform t = UICameraTransform;
        foreach (string part in path.Split('/'))
        {
            string name = part;
            // A bracket after at least one character splits off the index. Example: "Item[2]"
            // gives name "Item" and index 2, and the closing bracket is dropped.
            int index = 0, bracket = part.IndexOf('[');
            if (bracket > 0)
            {
                name = part.Substring(0, bracket);
                index = int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2));
            }
            Transform next = null;
            foreach (Transform child in t)
                if (child.name == name && index-- == 0)
                {
                    next = child;
                    break;
                }
            if (next == null)
                throw new ArgumentException("No widget at " + path);
            t = next;
        }
        return t.gameObject;
    }

    /// <summary>What a player sees: the open panels' widgets, the on-screen text lines, and every
    /// collider that an enabled camera shows, at its screen point.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        // Projects MonsterNames labels to screen points.
        Camera ui = UICameraTransform.GetComponent<Camera>();
        foreach (Transform panel in UICameraTransform)
        {
            // Only a panel's own active flag is checked here.
            if (!panel.gameObject.activeSelf)
                continue;
            StringBuilder lines = new StringBuilder();
            foreach (Transform t in panel.GetComponentsInChildren<Transform>())
            {
                StringBuilder w = new StringBuilder();
                if (t.GetComponent<UIEventListener>() != null || t.GetComponent<UIButton>() != null)
                    w.Append(" button");
                UIInput input = t.GetComponent<UIInput>();
                if (input != null)
                    w.Append(" input");
                UILabel label = t.GetComponent<UILabel>();
                if (label != null && label.text != "")
                    w.Append(" \"" + label.text + "\"");
                UISprite sprite = t.GetComponent<UISprite>();
                if (sprite != null && sprite.spriteName != "")
                    w.Append(" sprite " + sprite.spriteName);
                UITexture texture = t.GetComponent<UITexture>();
                if (texture != null && texture.mainTexture != null)
                    w.Append(" texture " + TextureSource(texture.mainTexture));
                // Only labels under MonsterNames are given screen positions.
                if (panel.name == "MonsterNames" && label != null)
                    w.Append(" at " + Point(ui.WorldToScreenPoint(t.position)));
                // Widgets with nothing to show are left out, and panels with no lines get no
                // heading.
                if (w.Length > 0)
                    lines.AppendLine("  " + PathOf(t) + ":" + w);
            }
            if (lines.Length > 0)
                s.Append("[" + panel.name + "]\n" + lines);
        }
        // One line per label drawn by OnGUI; inner newlines appear as " | ".
        foreach (string text in GUILayout.lines)
            if (text != "")
                s.AppendLine("[Text] " + text.TrimEnd('\n').Replace("\n", " | "));
        foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>())
        {
            // Disabled cameras and cameras that draw into a texture do not count as the screen.
            if (!cam.enabled || cam.targetTexture != null)
                continue;
            foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
            {
                Vector3 p = cam.WorldToScreenPoint(c.bounds.center);
                // A collider is listed when it is enabled, its layer is in the camera's mask, its
                // centre lies between the clip planes and its point is on screen. Example: UI
                // layer bit 32 is in UICamera's mask 32 but not in Main Camera's mask -33.
                if (c.enabled && (cam.cullingMask & 1 << c.gameObject.layer) != 0 && p.z > cam.nearClipPlane && p.z < cam.farClipPlane
                    && p.x >= 0 && p.x <= UnityEngine.Screen.width && p.y >= 0 && p.y <= UnityEngine.Screen.height)
                    s.AppendLine("[" + cam.name + "] " + c.name + " at " + Point(p));
            }
        }
        return s.ToString();
    }

    /// <summary>A render texture shows the model display whose camera draws into it.</summary>
    static string TextureSource(Texture texture)
    {
        // A texture that a camera draws into is named after that camera's parent object.
        foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>())
            if (cam.targetTexture == texture)
                return "from " + cam.transform.parent.name;
        // Otherwise the texture is shown by its type and size.
        return texture.GetType().Name + " " + texture.width + "x" + texture.height;
    }

    static string Point(Vector3 p)
    {
        // Rounded to whole pixels. Example: (539.6, 960.4) prints "540 960".
        return ((int)Math.Round(p.x)).ToString() + " " + ((int)Math.Round(p.y)).ToString();
    }
}
