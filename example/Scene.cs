// The host's part: the scene, built in code as the engine's loader would build it and wire its fields.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the level in one call, setting each script's fields directly; the halo and the ball are
/// made as live objects, then handed to Engine.Asset so they serve only as templates.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Layer numbers; a mask made from them is 1 &lt;&lt; layer, so Ground gives 256 and Balls
    /// gives 512.
    /// </summary>
    public const int Ground = 8;
    public const int Balls = 9;

    public static void Build()
    {
        // A centre at y -0.5 with height 1 puts the top face at y 0, and a depth of 60 about z 10
        // covers z -20 to 40.
        Block("Floor", new Vector3(0, -0.5f, 10), new Vector3(20, 1, 60)).layer = Ground;

        // The player stands one unit above the floor, facing the ball's lane.
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.localPosition = new Vector3(0, 1, 0);
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        player.AddComponent<AudioSource>();
        // The body is given the MouseX axis, while the camera's MouseLook below gets MouseY with
        // limits of -60 and 60.
        player.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
        Movement movement = player.AddComponent<Movement>();
        movement.stepSounds = new[] { new AudioClip("step1"), new AudioClip("step2") };
        // The field is private, so reflection finds it by name; if it is renamed, GetField returns
        // null and SetValue throws. A mask of 256 selects only the floor's layer.
        typeof(Movement).GetField("mask", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(movement, (LayerMask)(1 << Ground));

        GameObject camera = Child("Camera", player, new Vector3(0, 0.6f, 0));
        MouseLook cameraLook = camera.AddComponent<MouseLook>();
        cameraLook.axes = MouseLook.RotationAxes.MouseY;
        cameraLook.minimumY = -60;
        cameraLook.maximumY = 60;
        // The gun sways about its holder.
        GameObject gun = Child("Gun", Child("GunHolder", camera, new Vector3(0.4f, -0.3f, 0.6f)), Vector3.zero);
        GameObject haloSpawn = Child("HaloSpawn", gun, new Vector3(0, 0, 0.5f));

        GameObject halo = new GameObject("Halo");
        halo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        halo.AddComponent<Rigidbody>();
        // As a trigger, its contacts arrive as OnTriggerEnter rather than OnCollisionEnter; in the
        // shown physics its 0.1 scale makes a sphere of radius 0.05.
        halo.AddComponent<SphereCollider>().isTrigger = true;
        halo.AddComponent<Projectile>().speed = 30;

        ShootingScript shooting = player.AddComponent<ShootingScript>();
        shooting.mask = 1 << Balls;
        shooting.playerCamera = camera.AddComponent<Camera>();
        shooting.gunCamera = Child("GunCamera", camera, Vector3.zero).AddComponent<Camera>();
        shooting.dial = Child("Dial", gun, Vector3.zero);
        // Values of i from 1 to 5 give x offsets of -0.2, -0.1, 0, 0.1 and 0.2 along the gun.
        shooting.icons = Enumerable.Range(1, 5).Select(i => Child("Icon" + i, gun, new Vector3(i * 0.1f - 0.3f, 0.2f, 0)).AddComponent<SpriteRenderer>()).ToArray();
        shooting.Halo = Engine.Asset(halo);
        shooting.HaloSpawn = haloSpawn;
        shooting.shootSound = new AudioClip("shot");

        GameObject hud = new GameObject("HUD");
        GameObject inputScreen = new GameObject("InputScreen");
        inputScreen.SetActive(false);
        GameObject scoreScreen = new GameObject("ScoreScreen");
        TimerScript timer = player.AddComponent<TimerScript>();
        // With a count of 1, Texts keeps the bare name and returns one element, which [0] takes.
        timer.totalTimerText = Texts("TotalTimer", 1, hud)[0];
        timer.levelTimerText = Texts("LevelTimer", 1, hud)[0];
        timer.nameInput = Texts("NameInput", 1, inputScreen)[0];
        timer.hud = hud;
        timer.inputScreen = inputScreen;
        timer.cameraMouseLook = cameraLook;
        timer.gunSway = gun.AddComponent<GunSway>();
        timer.scoreScreenTotalTime = Texts("TotalTime", 1, scoreScreen)[0];
        timer.scoreScreenLevels = Texts("Level", 12, scoreScreen);
        timer.highScoreTexts = Texts("BoardTime", 5, scoreScreen);
        timer.highScoreNameTexts = Texts("BoardName", 5, scoreScreen);
        timer.finishRoomAS = new GameObject("FinishRoom").AddComponent<AudioSource>();
        timer.finish = new AudioClip("finish");
        timer.amazing = new AudioClip("amazing");

        // The ball's lane: it rolls at 1 unit a second from the spawner toward the finish block,
        // which its 4 s lifespan does not reach unless it is sped up.
        GameObject door = Block("Door", new Vector3(3, 1, 27), new Vector3(1, 2, 0.2f));
        DoorScript doorScript = door.AddComponent<DoorScript>();
        doorScript.closedPosition = door.transform.localPosition;
        doorScript.openPosition = door.transform.localPosition + new Vector3(0, 3, 0);
        doorScript.speed = 2;
        doorScript.AS = door.AddComponent<AudioSource>();
        doorScript.doorSound = new AudioClip("door");

        // Layer 9 matches the shooting mask, 1 << Balls, so the shot's raycast can find the ball.
        GameObject ball = new GameObject("Ball") { tag = "Ball", layer = Balls };
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 1);
        ball.AddComponent<AudioSource>();
        BallScript ballScript = ball.AddComponent<BallScript>();
        ballScript.speedClip = new AudioClip("speed");
        ballScript.slowClip = new AudioClip("slow");
        ballScript.growClip = new AudioClip("grow");
        ballScript.shrinkClip = new AudioClip("shrink");
        ballScript.jumpClip = new AudioClip("jump");
        ballScript.buttonClip = new AudioClip("button");
        BallSpawn spawn = Child("BallSpawn", null, new Vector3(0, 1, 20)).AddComponent<BallSpawn>();
        spawn.Ball = Engine.Asset(ball);
        spawn.door = doorScript;
        spawn.ballLifeSpan = 4;

        // The block's near face is at z 26.5 and the ball's radius is 0.5, so a ball leaving the
        // spawner at z 20 at 1 unit a second would touch it only near z 26, six seconds in, which
        // is after its 4 s lifespan.
        GameObject finishBlock = Block("FinishBlock", new Vector3(0, 1, 27), new Vector3(1, 1, 1));
        finishBlock.tag = "FinishBlock";
        Child("Button", finishBlock, new Vector3(0, 0, -0.5f)).AddComponent<Animator>();
        // Hangs over the lane, so only a jumping ball meets it.
        Block("DeathBlock", new Vector3(0, 3, 23), new Vector3(2, 1, 8)).tag = "DeathBlock";

        // Twelve level exits across the floor between the player and the lane.
        for (int level = 1; level <= 12; level++)
        {
            // Level n sits at z 1 + n, so level 1 is at z 2 and level 12 at z 13; the twelve
            // levels match the twelve Level texts.
            GameObject exit = Block("ExitTrigger", new Vector3(0, 1, 1 + level), new Vector3(6, 2, 0.2f));
            exit.GetComponent<BoxCollider>().isTrigger = true;
            exit.AddComponent<ExitTrigger>().level = level;
        }
    }

    /// <summary>
    /// A null parent leaves the object at the root; the local position is set after parenting, so
    /// it is taken relative to the new parent.
    /// </summary>
    static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent?.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>
    /// No collider size is set: the shown physics takes a box's extent from localScale, so the
    /// scale is also the block's solid size.
    /// </summary>
    static GameObject Block(string name, Vector3 position, Vector3 scale)
    {
        GameObject block = Child(name, null, position);
        block.transform.localScale = scale;
        block.AddComponent<BoxCollider>();
        return block;
    }

    static Text[] Texts(string name, int count, GameObject parent)
    {
        // The names get 1 to count appended only when there are several; all the texts sit at the
        // parent's origin.
        return Enumerable.Range(1, count).Select(i => Child(count > 1 ? name + i : name, parent, Vector3.zero).AddComponent<Text>()).ToArray();
    }
}
