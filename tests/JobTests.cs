/*
 * Plays the example host through its own typed commands and checks the scene afterwards, so a
 * frame count stands for time at 0.02 s a frame while the time scale is 1. Each test begins from a
 * fresh menu through the constructor. Engine state is static, so tests depend on running alone and
 * in full.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Engine state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example host afresh and plays it with the host's commands.
public class JobTests
{
    // methods
    public JobTests()
    {
        // xUnit makes a new instance for each test, so every test starts at the menu in real time.
        Host.Start();
    }

    private static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            // Output is dropped, so a line that is not understood changes nothing and passes
            // unnoticed; only the asserted effects catch it.
            Host.Execute(line);
        }
    }

    private static bool Active(string name)
    {
        // Returns false for a missing object as well as for an inactive one.
        return GameObject.Find(name)?.activeSelf == true;
    }

    private static int HP()
    {
        return Host.Get<PlayerCollisionManager>("Vessel").CurrentHP;
    }

    // The force of one push toward the pointer, read off the velocity it adds in a frame.
    private static float Push()
    {
        // This puts the pointer 2 units right with the button held. On the level's first frame,
        // Start also runs.
        Play("mouse 600 300", "press", "run 1");
        Vector3 before = Host.Get<Rigidbody2D>("Vessel").velocity;
        Play("run 1", "release");
        // With mass 1, each frame adds force × 0.02 to the velocity, so a change of 0.28 gives 14.
        // This holds only at time scale 1.
        return Vector3.Distance(Host.Get<Rigidbody2D>("Vessel").velocity, before) / 0.02f;
    }

    [Fact]
    public void MenuPlaysReturnsAndQuits()
    {
        Play("click PlayGame");
        Assert.True(Active("Vessel"));
        Host.Start();
        Play("click QuitGame");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void VesselIsPushedToTheClickFacingItAndIdlesThere()
    {
        Play("click PlayGame");
        Assert.Equal(14f, Push(), 2);
        Assert.Equal(180f, Host.Get<Transform>("Vessel").rotation.eulerAngles.y);
        // 200 frames are 4 s; by then the vessel should rest at x 2, under the pointer.
        Play("run 200");
        Assert.Equal(2f, Host.Get<Transform>("Vessel").position.x, 0.1f);
        Assert.Equal(0f, Host.Get<Rigidbody2D>("Vessel").velocity.x);
    }

    [Fact]
    public void LampAimsAtTheMouse()
    {
        // The vessel is at the origin, so the pointer is 1 unit to its right.
        Play("click PlayGame", "mouse 500 300", "run 1");
        Assert.Equal(270f, Host.Get<Transform>("Lamp").rotation.eulerAngles.z, 0);
    }

    [Fact]
    public void CrashCostsHPAndTheFirstListedPartThenImmunity()
    {
        // "run 1" lets Start run first. The second crash, only 5 frames (0.1 s) later, costs
        // nothing and leaves 5 HP.
        Play("click PlayGame", "run 1", "touch Vessel Rock", "run 5", "touch Vessel Rock");
        Assert.Equal(5, HP());
        Assert.True(Host.Get<AudioSource>("CrashSound").isPlaying);
        Assert.True(Host.Get<SpriteRenderer>("Turbines").color.a < 1f);
        // 110 frames (2.2 s) outlast the immunity. The weed costs nothing, while the rock takes 1
        // HP and the second part.
        Play("run 110", "touch Vessel Weed", "touch Vessel Rock", "run 30");
        Assert.Equal(4, HP());
        Assert.False(Active("Turbines") || Active("Fins"));
        for (int crash = 0; crash < 5; crash++)
        {
            // Five more crashes from 4 HP must leave exactly 0, not below.
            Play("run 110", "touch Vessel Rock");
        }
        Assert.Equal(0, HP());
    }

    [Fact]
    public void LoosePartGivesBackHPAndThePartOnlyWhenItIsMissing()
    {
        // LooseFins stays because the fins are not missing. LooseTurbines restores the turbines
        // lost to the crash and brings HP back to 6.
        Play("click PlayGame", "run 1", "touch Vessel LooseFins", "touch Vessel Rock", "run 30", "touch Vessel LooseTurbines", "run 30");
        Assert.True(Active("LooseFins"));
        Assert.False(Active("LooseTurbines"));
        Assert.Equal(6, HP());
        Assert.Equal(1f, Host.Get<SpriteRenderer>("Turbines").color.a, 0.06f);
    }

    [Fact]
    public void BoostsFollowThePartsGoingAndComingBack()
    {
        Play("click PlayGame", "run 1", "touch Vessel Rock", "run 30");
        // The push falls from 14 to 9 without turbines, then to 7 without fins, and returns to 9
        // with the fins back, so turbines add 5 and fins add 2.
        Assert.Equal(9f, Push(), 2);
        Play("run 110", "touch Vessel Rock", "run 30");
        Assert.Equal(7f, Push(), 2);
        Play("touch Vessel LooseFins");
        Assert.Equal(9f, Push(), 2);
    }

    [Fact]
    public void TreasureCountsDownOnceAndFadesOut()
    {
        // The second touch of the same treasure must not count again.
        Play("click PlayGame", "run 1", "touch Vessel Treasure1", "touch Vessel Treasure1", "run 30");
        Assert.Equal("Treasures left: 4", Host.Get<Text>("TreasureText").text);
        Assert.False(Active("Treasure1"));
        // A part pickup in the same run leaves the treasure count alone.
        Play("run 110", "touch Vessel Rock", "run 30", "touch Vessel Treasure2", "touch Vessel Treasure3", "touch Vessel LooseTurbines", "run 30");
        Assert.Equal("Treasures left: 2", Host.Get<Text>("TreasureText").text);
        Assert.False(Active("Treasure2"));
    }

    [Fact]
    public void HealthBarFillsByHPAndTurnsYellowThenRed()
    {
        Play("click PlayGame", "run 1");
        Image bar = Host.Get<Image>("HealthBar");
        Assert.Equal(Color.green, bar.color);
        for (int crash = 0; crash < 3; crash++)
        {
            // Each 110-frame wait outlasts the immunity, so every crash counts. Three crashes from
            // 6 HP leave 3, which is half the bar.
            Play("touch Vessel Rock", "run 110");
        }
        Assert.Equal(0.5f, bar.fillAmount);
        Assert.Equal(Color.yellow, bar.color);
        // Two more crashes leave 1 HP; "run 1" gives the bar a frame to update.
        Play("touch Vessel Rock", "run 110", "touch Vessel Rock", "run 1");
        Assert.Equal(Color.red, bar.color);
    }

    [Fact]
    public void RadarPingsWhileATreasureIsInRange()
    {
        // Trigger messages are sent at once, without running a frame.
        Play("click PlayGame", "touch Radar Treasure2");
        Assert.True(Host.Get<AudioSource>("RadarPing").isPlaying);
        Play("leave Radar Treasure2");
        Assert.False(Host.Get<AudioSource>("RadarPing").isPlaying);
    }

    [Fact]
    public void CameraZoneHandsOverToTheFixedCameraForTheVesselAlone()
    {
        // The radar is also tagged Player, yet its touch must not switch cameras.
        Play("click PlayGame", "touch Radar CameraZone");
        Assert.False(Active("FixedCam"));
        Play("touch Vessel CameraZone");
        Assert.Equal(1, Host.Get<CinemachineVirtualCamera>("FollowCam").Priority);
        Play("leave Vessel CameraZone");
        Assert.Equal(10, Host.Get<CinemachineVirtualCamera>("FollowCam").Priority);
    }

    [Fact]
    public void EnteringTheLevelBlocksTheStartOnce()
    {
        Play("click PlayGame", "touch Vessel StartTrigger");
        Assert.True(Active("EntranceBlock"));
        Assert.False(Active("StartTrigger"));
    }

    [Fact]
    public void EndScreenComesAfterThreeSecondsOfSlowMotion()
    {
        // Three seconds would take 150 frames at full speed. With time slowed, Time.deltaTime
        // shrinks, so the wait ends between frames 226 and 235.
        Play("click PlayGame", "touch Vessel EndTrigger", "run 225");
        Assert.True(Host.Get<AudioSource>("EndMusic").isPlaying);
        Assert.False(Active("EndCanvas"));
        Play("run 10");
        Assert.True(Active("EndCanvas"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void EndScreenReturnsToTheMenuAndPlaysAgainInRealTime()
    {
        Play("click PlayGame", "touch Vessel EndTrigger", "run 240", "click ReturnToMenu");
        Assert.False(Active("Vessel"));
        Play("click PlayGame");
        // Push assumes frames of 0.02 s, so getting 14 again shows the time scale is back to 1
        // without any call to Host.Start.
        Assert.Equal(14f, Push(), 2);
    }
}
