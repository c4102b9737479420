/*
 * Builds the example level and drives it through text commands, checking player state, animator
 * flags, HUD lines and sound lines against the captured console output. The constructor builds a
 * fresh level and redirects standard output before each test. Get, Player and Anim read components
 * of named objects. Sounds and LastHud parse the text written since that redirect. The console is
 * process-wide, so the tests are kept from running in parallel.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds the example's level and plays it with the example's commands.</summary>
public class LevelTests
{
    /// <summary>
    /// Collects everything written to the console after the constructor; Sounds and LastHud both
    /// read its full text.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance per test, so each test starts from a freshly built level and an
    /// empty writer; output from Build itself is not captured because the redirect comes after it.
    /// </summary>
    public LevelTests()
    {
        Example.Build();
        Console.SetOut(output);
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines) Example.Run(line);
    }

    static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    static PlayerRaycast Player => Get<PlayerRaycast>("Player");
    static Animator Anim(string name) => Get<Animator>(name);
    /// <summary>
    /// The optional carriage return and required newline right after the name keep "doorClose" from
    /// also counting a longer clip name that starts with it; the name is placed into the pattern as
    /// written.
    /// </summary>
    int Sounds(string clip) => Regex.Matches(output.ToString(), "sound: " + clip + "\r?\n").Count;
    /// <summary>
    /// Searching right to left returns the latest HUD line, up to the next newline, or an empty
    /// string if none was written.
    /// </summary>
    string LastHud() => Regex.Match(output.ToString(), "HUD: [^\n]*", RegexOptions.RightToLeft).Value;

    [Fact]
    public void HungerFallsAndTheEyesBlinkOnceAtATime()
    {
        Player.hunger = 40;
        VignetteAndChromaticAberration vignette = Get<VignetteAndChromaticAberration>("Player");
        Run("wait 3");
        // 40 minus 3 seconds gives 37, compared to one decimal place, so hunger falls about one
        // point per second.
        Assert.Equal(37, Player.hunger, 1);
        Assert.True(vignette.intensity > 0.9f);
        Run("wait 3");
        Assert.True(vignette.intensity < 0.1f);
        Run("wait 22.5");
        Assert.True(vignette.intensity > 0.5f);
        Player.hunger = 0.5f;
        Run("wait 1");
        // Hunger of 0.5 after one second ends at 0, not below it.
        Assert.Equal(0, Player.hunger);
    }

    [Theory]
    [InlineData(60, 0, 0)]
    [InlineData(40, 0.3f, 10)]
    [InlineData(20, 0.6f, 20)]
    [InlineData(5, 0.8f, 25)]
    public void BlurAndAberrationFollowHungerBands(float hunger, float blur, float aberration)
    {
        Player.hunger = hunger;
        // A zero-length wait lets the level react to the new hunger without hunger changing.
        Run("wait 0");
        VignetteAndChromaticAberration vignette = Get<VignetteAndChromaticAberration>("Player");
        // Exact comparisons: 60 gives no blur or aberration, 40 gives 0.3 and 10, 20 gives 0.6 and
        // 20, and 5 gives 0.8 and 25.
        Assert.Equal(blur, vignette.blur);
        Assert.Equal(aberration, vignette.chromaticAberration);
    }

    [Fact]
    public void FoodFillsHungerAndIsGone()
    {
        Player.hunger = 30;
        Run("look Food", "press hand");
        // Eating raises hunger from 30 to above 99 and removes the food object.
        Assert.True(Player.hunger > 99);
        Assert.Null(Host.Find("Food"));
    }

    [Fact]
    public void CrosshairTextAndButtonsFollowTheAim()
    {
        Run("look Door");
        Assert.Equal("HUD: crosshair=big info=\"Door\" buttons=[hand] hunger=100", LastHud());
        Run("look Father");
        Assert.StartsWith("HUD: crosshair=normal info=\"\" buttons=[]", LastHud());
        // Giving the wardrobe an Animator and a Cabinet makes it report "Open" while still
        // offering the hide button.
        Host.Find("Wardrobe").AddComponent<Animator>().gameObject.AddComponent<Cabinet>();
        Run("look Wardrobe");
        Assert.StartsWith("HUD: crosshair=big info=\"Open\" buttons=[hide]", LastHud());
        Run("look CatchedCam");
        Assert.StartsWith("HUD: crosshair=normal info=\"\" buttons=[hide]", LastHud());
    }

    [Fact]
    public void AnObjectIsCarriedWithoutBlockingTheRayAndDropped()
    {
        // Aiming at the door while carrying the gun still reports the door, so the carried object
        // does not block the aim.
        Run("look gun", "press hand", "look Door");
        Assert.Equal("gun", Player.moveObjName);
        Assert.True(Vector3.Distance(Host.Find("gun").transform.position, Host.Find("Player").transform.position) < 1);
        Assert.StartsWith("HUD: crosshair=big info=\"Door\" buttons=[hand drop fire]", LastHud());
        Run("look axe", "press hand");
        Assert.Equal("axe", Player.moveObjName);
        // Picking up the axe releases the gun and re-enables its collider.
        Assert.True(Get<Collider>("gun").enabled);
        Run("press drop");
        Assert.Equal(string.Empty, Player.moveObjName);
        Assert.True(Get<Collider>("axe").enabled);
    }

    [Fact]
    public void ADoorOpensAndClosesFromEitherSide()
    {
        Run("look Door", "press hand");
        Assert.True(Anim("Door").GetBool("open"));
        Run("press hand", "wait 0.2");
        Assert.False(Anim("Door").GetBool("open"));
        Assert.Equal(1, Sounds("doorClose"));
        // Reopen, step 3.2 along x to the far side, and close from there, which clears both flags
        // and plays a second close sound.
        Run("press hand", "move Player 3.2 0 0", "look Door", "press hand", "wait 0.2");
        Assert.False(Anim("Door").GetBool("open") || Anim("Door").GetBool("open1"));
        Assert.Equal(2, Sounds("doorClose"));
        Run("press hand");
        // Opening from the far side sets "open1" instead of "open".
        Assert.True(Anim("Door").GetBool("open1"));
        Assert.False(Anim("Door").GetBool("open"));
    }

    [Fact]
    public void ALockedDoorOnlySoundsLocked()
    {
        Run("look LockedDoor", "press hand");
        Assert.Equal(1, Sounds("doorLocked"));
        // A locked door only plays its sound and never writes a bool on its animator.
        Assert.Empty(Anim("LockedDoor").bools);
    }

    [Fact]
    public void TheFatherOpensADoorFromHisSide()
    {
        // With the Father at x 3 beyond the door and the player at 1.2, his trigger opens the door
        // toward the far side.
        Run("move Player 1.2 0 0", "move Father 3 0 0", "send Father OnTriggerEnter Door");
        Assert.True(Anim("Door").GetBool("open1"));
        Assert.False(Anim("Door").GetBool("open"));
        Assert.Equal(1, Sounds("doorOpen"));
    }

    [Fact]
    public void TheCabinetOpensAndCloses()
    {
        Run("look Cabinet", "press hand");
        Assert.Equal(1, Sounds("cabinetOpen"));
        // The open sound plays at once, but the cabinet counts as open only after half a second;
        // then the HUD offers "Close".
        Assert.False(Get<Cabinet>("Cabinet").open);
        Run("wait 0.5");
        Assert.True(Anim("Cabinet").GetBool("open"));
        Assert.StartsWith("HUD: crosshair=big info=\"Close\"", LastHud());
        Run("press hand", "wait 0.5");
        Assert.False(Anim("Cabinet").GetBool("open"));
    }

    [Fact]
    public void ThePlayerHidesAndComesOut()
    {
        // Hiding works only on hiding spots: the door does nothing, the wardrobe and barrel both
        // hide the player.
        Run("look Door", "press hide");
        Assert.False(Player.hide);
        Run("look Wardrobe", "press hide");
        Assert.True(Player.hide);
        Assert.StartsWith("HUD: crosshair=big info=\"Hide\" buttons=[noHide]", LastHud());
        Run("press noHide", "look Barrel");
        Assert.False(Player.hide);
        Run("press hide");
        Assert.True(Player.hide);
    }

    [Fact]
    public void TheGunFiresABulletThatHurtsTheFatherOrLeavesAnImpact()
    {
        Run("look Father", "press fire");
        // Without a carried gun, firing spawns no bullet.
        Assert.Null(Host.Find("bullet(Clone)"));
        Run("look gun", "press hand", "look Father", "press fire");
        Vector3 velocity = Get<Rigidbody>("bullet(Clone)").velocity;
        // The bullet leaves along the player's forward direction at speed 20.
        Assert.True(Vector3.Distance(velocity, Host.Find("Player").transform.forward * 20) < 0.01f);
        Run("send bullet(Clone) OnTriggerEnter Father", "send bullet(Clone) OnCollisionEnter Father");
        // One hit on the Father leaves his health at 9 with one hit sound and no impact sound;
        // hitting the crate instead plays the impact sound and spawns an impact that is gone two
        // seconds later.
        Assert.Equal(9, Get<Father>("Father").health);
        Assert.Equal(1, Sounds("hitFather"));
        Assert.Equal(0, Sounds("bulletImpact"));
        Run("send bullet(Clone) OnCollisionEnter Crate");
        Assert.Equal(1, Sounds("bulletImpact"));
        Assert.NotNull(Host.Find("impact(Clone)"));
        Run("wait 2");
        Assert.Null(Host.Find("impact(Clone)"));
    }

    [Fact]
    public void TheDetonatorBlowsTheObstaclesAwayOnlyWithThePump()
    {
        // With the pump inactive, the detonator does nothing; once active, it explodes, shows the
        // blast and rubble, and hides the rubble after 0.2 seconds.
        Host.Find("Pump").SetActive(false);
        Run("look Detonator", "press hand");
        Assert.Equal(0, Sounds("explosion"));
        Host.Find("Pump").SetActive(true);
        Run("press hand");
        Assert.Equal(1, Sounds("explosion"));
        Assert.True(Host.Find("Blast").activeInHierarchy);
        Assert.True(Host.Find("Rubble").activeInHierarchy);
        Run("wait 0.2");
        Assert.False(Host.Find("Rubble").activeInHierarchy);
    }

    [Fact]
    public void ThePlayerPushesACrateButNotOneBelowNorAKinematicOne()
    {
        Rigidbody crate = Get<Rigidbody>("Crate");
        Transform player = Host.Find("Player").transform;
        // Facing steeply down, along (0.3, -1, 0), the crate counts as below the player and is not
        // pushed.
        player.rotation = Quaternion.LookRotation(new Vector3(0.3f, -1, 0));
        Run("send Player OnControllerColliderHit Crate");
        Assert.Equal(Vector3.zero, crate.velocity);
        crate.isKinematic = true;
        Run("look Crate", "send Player OnControllerColliderHit Crate");
        Assert.Equal(Vector3.zero, crate.velocity);
        crate.isKinematic = false;
        Run("send Player OnControllerColliderHit Crate");
        // A non-kinematic crate ahead gets velocity equal to the player's forward direction times
        // 0.7.
        Assert.True(Vector3.Distance(crate.velocity, player.forward * 0.7f) < 0.001f);
    }

    [Fact]
    public void TheAxeBreaksABox()
    {
        // The axe button breaks the box only while the axe is carried, playing one wood-break
        // sound.
        Run("look gun", "press hand", "look Box", "press axe");
        Assert.True(Host.Find("Box").activeInHierarchy);
        Run("look axe", "press hand", "look Box", "press axe");
        Assert.False(Host.Find("Box").activeInHierarchy);
        Assert.Equal(1, Sounds("woodBreak"));
    }

    [Fact]
    public void TheCellAppearsWhenThePlayerWalksIn()
    {
        // Only the player entering the trigger shows the cell; the crate does not.
        Run("send CellTrigger OnTriggerEnter Crate");
        Assert.False(Host.Find("Cell").activeInHierarchy);
        Run("send CellTrigger OnTriggerEnter Player");
        Assert.True(Host.Find("Cell").activeInHierarchy);
    }

    [Fact]
    public void TheCinematicTakesControlFor4Point5SecondsOnce()
    {
        FirstPersonController controller = Get<FirstPersonController>("Player");
        Run("send CinematicTrigger OnTriggerEnter Player");
        Assert.False(controller.enabled || Get<Camera>("Player").enabled);
        Assert.True(Host.Find("AnimCam").activeInHierarchy && Anim("CinematicTrigger").GetBool("open"));
        // Control is still taken at 4.4 seconds and returned by 4.5, when the player camera is
        // back and the animation camera hidden; a second entry does nothing.
        Run("wait 4.4");
        Assert.False(controller.enabled);
        Run("wait 0.1");
        Assert.True(controller.enabled && Get<Camera>("Player").enabled);
        Assert.False(Host.Find("AnimCam").activeInHierarchy);
        Run("send CinematicTrigger OnTriggerEnter Player");
        Assert.True(controller.enabled);
    }

    [Fact]
    public void DaddyFollowsThePlayer()
    {
        Run("move Player 25 0 30", "wait 1");
        // After one second the Daddy is about 3 along x and running; placed 7 from the player, he
        // walks instead.
        Assert.Equal(3, Host.Find("Daddy").transform.position.x, 1);
        Assert.True(Anim("Daddy").GetBool("run"));
        Run("move Daddy 18 0 30", "wait 0");
        Assert.True(Anim("Daddy").GetBool("walk") && !Anim("Daddy").GetBool("run"));
    }

    [Theory]
    [InlineData(15, 1)]
    [InlineData(7, 1)]
    [InlineData(3, 0.5f)]
    [InlineData(1, 0)]
    [InlineData(25, 3)]
    public void DaddysPaceFollowsDistanceBands(float distance, float speed)
    {
        // Each case starts from distance 7 before moving to the tested distance: 25 gives speed 3,
        // 15 and 7 give 1, 3 gives 0.5 and 1 gives 0.
        Host.Find("Daddy").GetComponent<NavMeshAgent>().enabled = false;
        Run("move Daddy 0 0 7", "wait 0", $"move Daddy 0 0 {distance}", "wait 0");
        Assert.Equal(speed, Get<NavMeshAgent>("Daddy").speed);
    }

    [Fact]
    public void TheEscapeNeedsThreeBoardsTheKeyAndDaddy()
    {
        Run("look crowbar", "press hand", "look Lock", "press key", "look wood1", "press crowbar", "press crowbar",
            "look wood2", "press crowbar", "look wood3", "press crowbar");
        Assert.Equal(0, Sounds("openLock"));
        // Without the key the lock stays shut, and the second crowbar press on wood1 adds no
        // wood-break sound.
        Assert.Equal(3, Sounds("woodBreak"));
        Run("move Daddy 0 0 300", "look Key", "press hand", "look Lock", "press key", "press key");
        // With the key held and the Daddy 300 away, two presses open the lock once and show the
        // Daddy text, which is hidden again four seconds later.
        Assert.Equal(1, Sounds("openLock"));
        Assert.True(Host.Find("DaddyText").activeInHierarchy);
        Run("move Player 0 0 -20", "wait 4");
        Assert.False(Host.Find("DaddyText").activeInHierarchy);
        Run("move Player 0 0 0", "move Daddy 0 0 1");
        // Standing at the exit with the Daddy 1 away loads the end scene.
        Assert.Contains("scene: EndScene", output.ToString());
    }

    [Fact]
    public void TheCaughtCameraTurnsToItsTargetAndExplodes()
    {
        Transform camera = Host.Find("CatchedCam").transform;
        Vector3 toFather = (Host.Find("Father").transform.position - camera.position).normalized;
        Run("wait 5", "send CatchedCam ExplosionParticle");
        // The direction is taken before waiting, so the check assumes the Father does not move in
        // those five seconds.
        Assert.True(Vector3.Distance(camera.forward, toFather) < 0.01f);
        Assert.True(Get<ParticleSystem>("Explosion").isPlaying);
    }

    [Fact]
    public void TheScreenFadesInAndOut()
    {
        UnityEngine.UI.Image image = Get<UnityEngine.UI.Image>("Faded");
        Run("send Faded OpenFaded");
        Assert.True(image.enabled && Anim("Faded").GetBool("open"));
        Run("send Faded CloseFaded");
        Assert.False(Anim("Faded").GetBool("open"));
        // Closing clears the flag at once but keeps the image enabled until a second has passed.
        Assert.True(image.enabled);
        Run("wait 1");
        Assert.False(image.enabled);
    }
}
