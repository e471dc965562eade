/*
 * Runs the game from typed commands on standard input. Main builds a fresh scene through Launch,
 * then hands each line to Run until input ends or Run reports that the game has quit. BuildScene
 * creates the objects and components that the scripts look up by name and by field. Run maps the
 * first word of a line to one of several actions: a timed wait, a key release, a tilt, a dialog
 * button, a pointer event, a printout of the active tree, or a call by reflection to a public
 * method on a behaviour. The shared pointer field remembers the last given position, so a drag or
 * release typed without coordinates uses it again.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: plays the host's part of the engine. It builds the scene that the scripts look up,
/// runs its frames and turns typed lines into the player's taps, drags, tilt and back key.
/// </summary>
public static class Game
{
    /// <summary>
    /// Starts at (0, 0) and changes only when a touch, drag or release line carries both
    /// coordinates.
    /// </summary>
    static Vector2 pointer;

    static void Main()
    {
        Launch();
        string line;
        // The loop body is empty because Run does the work; reading stops at end of input or as
        // soon as Run returns false.
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    /// <summary>
    /// Builds the scene anew and runs its first frames, so the start screen is up.
    /// </summary>
    public static void Launch()
    {
        // With the invariant culture, float.Parse of typed numbers and every printed number use a
        // dot, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Unload sends OnDisable to the old scene's running behaviours and empties the engine
        // lists, so a second Launch does not keep old objects beside the new ones.
        Engine.Unload();
        // The quit flag and the tilt are static, so they are reset here for each fresh run.
        Application.quitting = false;
        Input.acceleration = new Vector3();
        BuildScene();
        // Each Frame first wakes and enables newly active behaviours, then runs Start, FixedUpdate
        // and Update, so after these two frames the scene has run two steps of 0.02 seconds.
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Carries out one typed line; false once the game has quit.
    /// </summary>
    public static bool Run(string line)
    {
        // Removing empty entries tolerates repeated spaces; a blank line gives no words and falls
        // into the null case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    // Seconds become whole frames at the fixed 0.02 step, so "wait 1" runs 50
                    // frames and a zero or negative time runs none. A missing number throws, and
                    // the catch below prints the error.
                    for (int frames = (int)Math.Round(float.Parse(words[1]) / Time.deltaTime); frames > 0; frames--)
                    {
                        Engine.Frame();
                    }
                    break;
                case "escape":
                    // The key counts as released for this frame only, because Frame clears
                    // releasedKey at its end.
                    Input.releasedKey = KeyCode.Escape;
                    Engine.Frame();
                    break;
                case "tilt":
                    // Only the x axis is set, and no frame runs here; the value stays until the
                    // next tilt or Launch.
                    Input.acceleration = new Vector3(float.Parse(words[1]), 0, 0);
                    break;
                case "ok":
                case "cancel":
                    // Both words go to the open dialog. Tap returns false when no dialog is open,
                    // or when cancel is asked of a dialog with one button.
                    if (!UnityAndroidExtras.instance.Tap(words[0] == "ok"))
                    {
                        Console.WriteLine("no dialog has " + words[0]);
                    }
                    break;
                case "touch":
                case "drag":
                case "release":
                    Point(words);
                    break;
                case "look":
                    // ToArray takes a fixed list of root objects before printing; Look skips
                    // inactive roots entirely.
                    foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null).ToArray())
                    {
                        Look(root.transform, "");
                    }
                    break;
                default:
                    // Any other first word is taken as a method name, and the remaining words as
                    // its arguments.
                    Tap(words);
                    break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps an exception thrown inside an invoked method, so the inner message
            // is shown when there is one. Parse and index errors from bad input land here too, and
            // the loop carries on.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        // This is checked after every line, including failed ones, so a Quit reached by any
        // command ends Main's loop.
        return !Application.quitting;
    }

    /// <summary>
    /// A button: the public method of that name and argument count on the first behaviour that has it.
    /// </summary>
    static void Tap(string[] words)
    {
        foreach (MonoBehaviour behaviour in Engine.behaviours)
        {
            // Only public instance methods declared on the behaviour's own class count, not
            // inherited ones. The first behaviour in engine order that matches both the name and
            // the argument count wins, whether or not it is active.
            MethodInfo method = behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == words.Length - 1);
            if (method != null)
            {
                // Convert.ChangeType turns each word into its parameter's type; for example, a
                // method taking one int gets 2 from the word "2". A word that does not convert
                // throws into Run's catch.
                method.Invoke(behaviour, method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray());
                return;
            }
        }
        Console.WriteLine("nothing is called " + words[0]);
    }

    /// <summary>
    /// A touch, drag or release takes one frame, then reaches the active pointer handlers.
    /// </summary>
    static void Point(string[] words)
    {
        if (words.Length > 2)
        {
            // Both numbers are needed to move the pointer; with fewer, the previous position is
            // kept.
            pointer = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
        }
        // The frame comes first, so the handlers run after this frame's updates and their changes
        // are seen in the next frame.
        Engine.Frame();
        PointerEventData data = new PointerEventData { position = pointer };
        // The list of active behaviours is taken before any handler runs, so a handler that
        // switches objects on or off does not change who receives this event.
        foreach (MonoBehaviour behaviour in Engine.behaviours.Where(b => b.isActiveAndEnabled).ToArray())
        {
            if (words[0] == "touch" && behaviour is IPointerDownHandler down)
            {
                down.OnPointerDown(data);
            }
            if (words[0] == "drag" && behaviour is IDragHandler drag)
            {
                drag.OnDrag(data);
            }
            if (words[0] == "release" && behaviour is IPointerUpHandler up)
            {
                up.OnPointerUp(data);
            }
        }
    }

    static void Look(Transform transform, string indent)
    {
        GameObject shown = transform.gameObject;
        // An inactive object hides its whole subtree from the printout.
        if (!shown.activeSelf)
        {
            return;
        }
        Image image = shown.GetComponent<Image>();
        Text text = shown.GetComponent<Text>();
        MeshRenderer rend = shown.GetComponent<MeshRenderer>();
        Camera camera = shown.GetComponent<Camera>();
        CarController car = shown.GetComponent<CarController>();
        Vector3 angles = transform.rotation.eulerAngles;
        // Each attribute is printed only when it applies; for example, a CurrentSpeed of 36 prints
        // as "speed:36.0", and a z rotation of zero is left out.
        Console.WriteLine(indent + shown.name
            + (image?.sprite != null ? " sprite:" + image.sprite.name : "")
            + (text != null ? " text:" + text.text : "")
            + (rend != null ? " color:" + rend.materials[0].color : "")
            + (angles.z != 0 ? " z:" + angles.z.ToString("0.#") : "")
            + (camera != null && !camera.enabled ? " camera:off" : "")
            + (car != null ? " speed:" + car.CurrentSpeed.ToString("0.0") + " revs:" + car.RevsFactor.ToString("0.00")
                + " position:" + transform.position + " heading:" + angles.y.ToString("0.0") : ""));
        // Each level of depth adds two spaces of indent.
        foreach (Transform child in transform)
        {
            Look(child, indent + "  ");
        }
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        // With no parent, SetParent(null) leaves the object a root.
        made.transform.SetParent(parent?.transform);
        return made;
    }

    /// <summary>
    /// The scene that the scripts look up, with blank sprites named after their fields.
    /// </summary>
    static void BuildScene()
    {
        GameObject main = Make("Main");
        main.AddComponent<Camera>();
        ScreenController screens = main.AddComponent<ScreenController>();
        MainController controller = main.AddComponent<MainController>();
        // Every public Sprite field of MainController gets a blank sprite named after the field,
        // so the look printout shows which field's sprite an Image holds.
        foreach (FieldInfo field in typeof(MainController).GetFields().Where(f => f.FieldType == typeof(Sprite)))
        {
            field.SetValue(controller, new Sprite(field.Name));
        }

        // Object names matter throughout, because scripts find children by comparing names, as
        // SFun.getChildGameObject does.
        GameObject canvas = Make("canvas");
        screens.startScreen = Make("startScreen", canvas);
        screens.startScreen.AddComponent<Image>();
        screens.startScreen.AddComponent<ImageLocalizer>().russian = new Sprite("russian");
        screens.chooseMenu = Make("chooseMenu", canvas);
        Make("choose2_lock", screens.chooseMenu);
        Make("choose3_lock", screens.chooseMenu);
        screens.gameScreen = Make("gameScreen", canvas);
        screens.gameMenu = Make("gameMenu", screens.gameScreen);
        foreach (string button in new[] { "engine", "icon_wheel", "icon_acc", "icon_arrows", "lever" })
        {
            Make(button, screens.gameMenu).AddComponent<Image>();
        }
        Make("icons_steer", screens.gameMenu);
        GameObject wheel = Make("wheel", screens.gameMenu);
        wheel.AddComponent<Image>();
        wheel.AddComponent<Wheel>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject cabin = Make("cabin" + i, screens.gameMenu);
            // All three cabins start inactive, so look shows none of them until one is activated.
            cabin.SetActive(false);
            foreach (string part in new[] { "speed_arrow", "taho_arrow", "wheel_inner" })
            {
                Make(part, cabin);
            }
        }
        screens.tutorMenu = Make("tutorMenu", canvas);
        screens.popup = Make("popup", canvas);
        // The popup starts hidden, so look prints neither of its texts until it is shown.
        screens.popup.SetActive(false);
        Make("oktext", screens.popup).AddComponent<Text>();
        Make("text", screens.popup).AddComponent<Text>();

        controller.ads = Make("ads");
        controller.ads.AddComponent<AdmobController>();
        controller.ads.AddComponent<ShowUnityAd>();

        GameObject car = Make("car");
        car.AddComponent<CarController>();
        car.AddComponent<ResetPosition>();
        Make("car_body", car);
        GameObject colorBody = Make("color_body", car);
        Make("body", colorBody).AddComponent<MeshRenderer>();
        Make("doors", colorBody).AddComponent<MeshRenderer>();

        controller.map = Make("map");
        for (int i = 1; i <= 2; i++)
        {
            GameObject obstacle = Make("obstacle" + i, controller.map);
            // The obstacles stand at x = -2 and x = 2 (4*1-6 and 4*2-6), z = 30. ResetPosition
            // records these in its Awake on the first frame, so they must be set before then.
            obstacle.transform.position = new Vector3(4 * i - 6, 0, 30);
            obstacle.AddComponent<ResetPosition>();
        }

        controller.cameraFollow = Make("followCamera").AddComponent<CameraFolowTarger>();
        // The target must be set before the first Frame, because the camera's FixedUpdate reads
        // target.position on every step.
        controller.cameraFollow.target = car.transform;
        controller.cameraIn = Make("cameraIn", controller.cameraFollow.gameObject);
        controller.cameraIn.AddComponent<Camera>();

        GameObject sounds = Make("sounds");
        sounds.AddComponent<SoundManager>();
        // Each AudioSource sits on a child named after its sound, which SoundManager looks up by
        // that name.
        foreach (string sound in new[] { "start_1", "start_2", "start_3", "horn_1", "horn_2", "horn_3", "tormoz" })
        {
            Make(sound, sounds).AddComponent<AudioSource>();
        }

        Make("androidExtras").AddComponent<AndroidExtras>();
    }
}
