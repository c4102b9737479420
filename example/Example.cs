// The host's part that the Unity engine plays for the game: builds one small level in code (the
// scene's part), takes the player's input as typed commands and prints what the screen shows.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Main reads commands until input ends and hands each to Run. Build has to come first, because Run
/// finds the player, the HUD and the buttons by name among the scene's objects.
/// </summary>
public static class Example
{
    /// <summary>
    /// Each name plus "Button" is both the name of a HUD object made in Build and a public
    /// Crosshair field set by reflection. Each name is also a button that "press" hands to
    /// CnInputManager.
    /// </summary>
    static readonly string[] buttons = { "hand", "drop", "key", "crowbar", "hide", "noHide", "fire", "axe" };

    public static void Main()
    {
        // Floats then parse and print with '.' on any machine, in the commands, in the HUD's
        // hunger, in Format and in Vector3.ToString.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Build();
        string line;
        // ReadLine gives null at the end of input, which ends the loop.
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>Runs one typed command, then at least one frame, then prints the HUD.</summary>
    public static void Run(string line)
    {
        // A blank or all-space line gives no words and returns at once: no frame runs and nothing
        // is printed.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Find also returns inactive objects. A name that matches nothing gives null, so the
        // commands that need a target fall through to "unknown".
        GameObject target = words.Length > 1 ? Host.Find(words[1]) : null;
        GameObject other = words.Length > 3 ? Host.Find(words[3]) : null;
        GameObject player = Host.Find("Player");
        // Every recognised command runs at least this one frame.
        int frames = 1;
        if (words[0] == "press" && words.Length == 2)
        {
            // Press marks the button for the next frame. The single step below is that frame, so
            // GetButtonDown is true during its Updates.
            CnInputManager.Press(words[1]);
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Frames run at 60 per second, so "wait 0.5" gives 30 frames. "wait 0" or "wait 0.001"
            // rounds to 0 and negative values go below 0; Max lifts both to 1.
            frames = Math.Max(1, (int)Math.Round(seconds * 60));
        }
        else if (target != null && player != null && words[0] == "look" && words.Length == 2)
        {
            // PlayerRaycast casts along the player's forward, so this turns the next frame's ray
            // toward the target. "look Player" gives a zero vector, and LookRotation turns that
            // into identity, facing +z.
            player.transform.rotation = Quaternion.LookRotation(target.transform.position - player.transform.position);
        }
        else if (target != null && words[0] == "move" && words.Length == 5 && words.Skip(2).All(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
        {
            // The All check above has already proved that all three words parse. For example,
            // "move Crate 1 0 2" puts the crate at (1, 0, 2).
            float[] xyz = words.Skip(2).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
            target.transform.position = new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        else if (target != null && words[0] == "send" && words.Length > 2 && (words[2] is "OnTriggerEnter" or "OnCollisionEnter" or "OnControllerColliderHit"
            ? words.Length == 4 && other?.GetComponent<Collider>() != null : words.Length == 3))
        {
            // The argument is built to match the message. OnTriggerEnter gets the other object's
            // collider, and OnCollisionEnter gets a Collision wrapping that collider.
            // OnControllerColliderHit gets a hit whose moveDirection is the player's forward.
            target.SendMessage(words[2], words[2] switch
            {
                "OnTriggerEnter" => other.GetComponent<Collider>(),
                "OnCollisionEnter" => new Collision { collider = other.GetComponent<Collider>() },
                "OnControllerColliderHit" => new ControllerColliderHit { gameObject = other, moveDirection = player.transform.forward },
                _ => null
            });
        }
        else if (target != null && words[0] == "show" && words.Length == 2)
        {
            Show(target);
        }
        else
        {
            // An unknown command runs no frame and prints no HUD.
            Console.WriteLine("unknown: " + line);
            return;
        }
        for (int i = 0; i < frames; i++)
        {
            Host.Step(1 / 60f);
        }
        // After a scene load, Host.Clear has emptied the scene, so no Crosshair is found and
        // nothing is printed.
        Crosshair hud = UnityEngine.Object.FindObjectOfType<Crosshair>();
        if (hud == null) return;
        // Find sees inactive buttons too, so activeInHierarchy is the test. The names keep the
        // order of buttons.
        string shown = string.Join(" ", buttons.Where(b => Host.Find(b + "Button").activeInHierarchy));
        // Hunger prints with at most one decimal. After the first frames it is 100 - 1/60 ≈ 99.98,
        // which prints as "100"; 97.44 prints as "97.4".
        Console.WriteLine($"HUD: crosshair={hud.crosshair.sprite.name} info=\"{hud.infoTxt.text}\" buttons=[{shown}] hunger={UnityEngine.Object.FindObjectOfType<PlayerRaycast>().hunger:0.#}");
    }

    /// <summary>
    /// Show lists only public instance fields, inherited ones such as enabled included; properties
    /// like gameObject are left out. A Transform shows its position because position is a field.
    /// </summary>
    static void Show(GameObject target)
    {
        Console.WriteLine($"{target.name}: {(target.activeInHierarchy ? "active" : "inactive")} at {target.transform.position}");
        foreach (Component component in target.GetComponents<Component>())
        {
            FieldInfo[] fields = component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            Console.WriteLine("  " + component.GetType().Name + string.Concat(fields.Select(f => $" {f.Name}={Format(f.GetValue(component))}")));
        }
    }

    /// <summary>
    /// The order of cases matters. Engine objects print by name, which also stops the recursion. A
    /// dictionary, such as Animator.bools, has to match before the general enumerable case. A
    /// string is excluded so it is not split into characters.
    /// </summary>
    static string Format(object value) => value switch
    {
        UnityEngine.Object named => named.name,
        IDictionary bools => string.Join(",", bools.Keys.Cast<object>().Select(k => $"{k}:{bools[k]}")),
        IEnumerable list and not string => "[" + string.Join(" ", list.Cast<object>().Select(Format)) + "]",
        float number => number.ToString("0.##"),
        RaycastHit hit => hit.transform?.name ?? "nothing",
        _ => value?.ToString() ?? "none"
    };

    /// <summary>
    /// The level, wired as the Inspector would: the player at the origin, everything to aim at on a
    /// ring of radius 2 around him, triggers and Daddy out of reach.
    /// </summary>
    public static void Build()
    {
        // Clearing objects, coroutines and timers lets Build run again from nothing.
        Host.Clear();
        // The player stays at the origin facing +z. Its own box holds the ray's origin, and
        // Physics.Raycast skips such a box, so the player never blocks its own ray.
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<BoxCollider>();
        // The reach of 3 exceeds the ring's radius of 2, so any object on the ring is in range
        // once the player looks at it.
        PlayerRaycast playerRay = player.AddComponent<PlayerRaycast>();
        player.AddComponent<Box>();
        FirstPersonController controller = player.AddComponent<FirstPersonController>();
        player.AddComponent<Camera>();
        player.AddComponent<VignetteAndChromaticAberration>();
        player.AddComponent<BlinkEyes>();

        GameObject hud = new GameObject("HUD");
        Crosshair crosshair = hud.AddComponent<Crosshair>();
        crosshair.crosshair = hud.AddComponent<Image>();
        crosshair.infoTxt = hud.AddComponent<Text>();
        crosshair.normalCrosshair = new Sprite { name = "normal" };
        crosshair.bigCrosshair = new Sprite { name = "big" };
        // Each button object starts inactive, so none shows until game code switches it on.
        foreach (string button in buttons)
        {
            GameObject buttonObject = new GameObject(button + "Button");
            buttonObject.SetActive(false);
            typeof(Crosshair).GetField(button + "Button").SetValue(crosshair, buttonObject);
        }
        GameObject faded = new GameObject("Faded");
        faded.AddComponent<Animator>();
        faded.AddComponent<Faded>().fadedImage = faded.AddComponent<Image>();
        faded.GetComponent<Image>().enabled = false;

        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        // Each clip is named after its field, so the stub's PlayOneShot prints, for example,
        // "sound: woodBreak".
        foreach (FieldInfo clip in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            clip.SetValue(audio, new AudioClip { name = clip.Name });
        }

        Door(player, "Door", 0);
        Door(player, "LockedDoor", 1).locked = true;
        GameObject cabinet = Thing("Cabinet", "cabinet", 2);
        cabinet.AddComponent<Animator>();
        cabinet.AddComponent<Cabinet>();
        Thing("Food", "food", 3);
        string[] pickups = { "Key", "crowbar", "gun", "axe" };
        for (int i = 0; i < pickups.Length; i++)
        {
            // Capitalising only the first letter turns "crowbar" into "Crowbar" and leaves "Key"
            // as it is. The object names themselves stay lowercase, so PlayerRaycast's moveObjName
            // can equal "gun" or "axe".
            Thing(pickups[i], "Untagged", 4 + i).AddComponent<Obj>().infoObjName = char.ToUpper(pickups[i][0]) + pickups[i].Substring(1);
        }
        Thing("Wardrobe", "WardrobeDoor", 8);
        Thing("Barrel", "barrel", 9);
        Thing("Box", "box", 10);
        Thing("Crate", "Untagged", 11).AddComponent<Rigidbody>();

        // The pump sits behind the detonator on the same line from the player, at 2.6. Blast and
        // Rubble sit at 6, beyond the reach of 3.
        BoomScript boom = Thing("Detonator", "detonator", 12).AddComponent<BoomScript>();
        boom.pump = At("Pump", Ring(12) * 1.3f);
        boom.pumpCollider = boom.pump.AddComponent<BoxCollider>();
        boom.particleEffects = At("Blast", Ring(12) * 3);
        boom.particleEffects.SetActive(false);
        boom.DestoryObjects = new[] { At("Rubble", Ring(12) * 3) };

        // At z = 30, Daddy is far out of reach of the ray. Host.Step moves his NavMeshAgent toward
        // its destination.
        GameObject daddy = At("Daddy", new Vector3(0, 0, 30));
        daddy.AddComponent<NavMeshAgent>();
        daddy.AddComponent<Animator>();
        daddy.AddComponent<Daddy>().player = player.transform;

        // The wood pieces take slots 13 to 15 and the lock takes 16. openName matches the name of
        // the "Key" pickup.
        EndGameManager exit = At("Exit", Ring(14) * 1.2f).AddComponent<EndGameManager>();
        exit.wood1 = Thing("wood1", "wood", 13);
        exit.wood2 = Thing("wood2", "wood", 14);
        exit.wood3 = Thing("wood3", "wood", 15);
        exit.purpleKey = Thing("Lock", "keylock", 16);
        exit.openName = "Key";
        exit.daddy = daddy.transform;
        exit.dadyText = At("DaddyText", Vector3.zero);
        exit.dadyText.AddComponent<Text>().text = "Daddy";

        GameObject father = Thing("Father", "father", 17);
        // Host.Prefab keeps impact and bullet out of the scene. They get no Start or Update and no
        // ray can hit them; Instantiate puts copies into the scene.
        father.AddComponent<Father>().impactParticle = Host.Prefab("impact");
        GameObject bullet = Host.Prefab("bullet");
        bullet.AddComponent<Bullet>();
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BoxCollider>().size = Vector3.one * 0.1f;
        playerRay.bullet = bullet;

        // CellTrigger and CinematicTrigger lie beyond the reach, so only a "send" command sets
        // them off.
        GameObject cellTrigger = At("CellTrigger", new Vector3(0, 0, -10));
        cellTrigger.AddComponent<BoxCollider>();
        cellTrigger.AddComponent<Cell>().cell = At("Cell", new Vector3(0, 0, -10));

        GameObject cinematicTrigger = At("CinematicTrigger", new Vector3(10, 0, 0));
        cinematicTrigger.AddComponent<BoxCollider>();
        DadySeeCinematic cinematic = cinematicTrigger.AddComponent<DadySeeCinematic>();
        cinematic.playerController = controller;
        cinematic.cinematicAnim = cinematicTrigger.AddComponent<Animator>();
        cinematic.normalCam = player;
        cinematic.animCam = At("AnimCam", new Vector3(10, 2, 0));
        cinematic.animCam.AddComponent<Camera>();

        CatchedCam caught = At("CatchedCam", new Vector3(0, 3, -5)).AddComponent<CatchedCam>();
        caught.gameObject.AddComponent<Camera>();
        caught.lookPos = father.transform;
        caught.smoothSpeed = 2;
        caught.explosionParticle = At("Explosion", new Vector3(0, 3, -6)).AddComponent<ParticleSystem>();
        // The scene's first frame, so that each Start has run before any input.
        Host.Step(1 / 60f);
    }

    /// <summary>
    /// The handles sit at 1.6 and 2.4 on the door's line from the player. They have no collider, so
    /// they don't block the ray.
    /// </summary>
    static Door Door(GameObject player, string name, int slot)
    {
        GameObject doorObject = Thing(name, "Door", slot);
        doorObject.AddComponent<Animator>();
        Door door = doorObject.AddComponent<Door>();
        door.player = player;
        door.handle1 = At(name + "Handle1", Ring(slot) * 0.8f);
        door.handle2 = At(name + "Handle2", Ring(slot) * 1.2f);
        return door;
    }

    /// <summary>Something to aim at, in its own place on the ring.</summary>
    static GameObject Thing(string name, string tag, int slot)
    {
        GameObject thing = At(name, Ring(slot));
        thing.tag = tag;
        // Neighbouring slots are 0.63 apart, so on one axis they differ by at least 0.44. That is
        // more than the box width of 0.4, so boxes on the ring never overlap.
        thing.AddComponent<BoxCollider>().size = Vector3.one * 0.4f;
        return thing;
    }

    /// <summary>
    /// Slots step 18° (π/10) around a circle of radius 2. Slot 5 gives (0, 0, 2), straight ahead at
    /// the start, so the ray first meets the crowbar at a distance of 1.8.
    /// </summary>
    static Vector3 Ring(int slot) => new Vector3((float)Math.Cos(slot * Math.PI / 10) * 2, 0, (float)Math.Sin(slot * Math.PI / 10) * 2);

    /// <summary>
    /// The GameObject constructor adds the object to the scene.
    /// </summary>
    static GameObject At(string name, Vector3 position)
    {
        GameObject thing = new GameObject(name);
        thing.transform.position = position;
        return thing;
    }
}
