/*
 * Exercises the player side of the game: movement and the orbit camera, aiming, blink, health and
 * death, pickups and disguises, HUD overlays, the sun and the small test controllers. Tests start
 * with Play.Level, feed input lines such as "Vertical=1 LeftShift *40" or "mouse=100,200" to
 * Play.Run, and assert on component fields, transforms and the GUI lines gathered in Host.Drawn.
 * The StatTracking.PlayerDeath event is static and outlives a test, so handlers added here are
 * removed again.
 */
using System;
using System.IO;
using AC.TimeOfDaySystemFree;
using Assets.Scripts.PlayerStates;
using Kino;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// Drops the vertical part of a forward vector and renormalizes it, so a pitched camera can be
    /// compared with the upright body; a forward pointing straight up or down gives the zero
    /// vector.
    /// </summary>
    static Vector3 Heading(Transform t)
    {
        Vector3 forward = t.forward;
        forward.y = 0f;
        return forward.normalized;
    }

    [Fact]
    public void AxesWalkOrRunWithinTheClampAlongTheCameraHeading()
    {
        Play.Level();
        Transform player = Play.Player.transform;
        MovementScript move = player.GetComponent<MovementScript>();
        // Walking settles at 3.75, and holding LeftShift doubles it to 7.5.
        Play.Run("Vertical=1 *40");
        Assert.Equal(3.75f, move.currentVelocity.magnitude, 3);
        Play.Run("Vertical=1 LeftShift *40");
        Assert.Equal(7.5f, move.currentVelocity.magnitude, 3);
        Assert.True(player.position.z > 5f);
        // Idle frames between runs let the velocity settle before the next direction is read.
        Play.Run("*30");
        // Sideways and backwards are held to half speed.
        Play.Run("Horizontal=1 LeftShift *40");
        Play.Near(new Vector3(3.75f, 0f, 0f), move.currentVelocity);
        Play.Run("*30");
        Play.Run("Vertical=-1 LeftShift *40");
        Play.Near(new Vector3(0f, 0f, -3.75f), move.currentVelocity);
        Play.Run("*30");
        // Ten frames of Mouse_X turn the camera; one more frame lets the body take up the camera's
        // flat heading, and walking then moves along it.
        Play.Run("Mouse_X=1 *10");
        Play.Run("");
        Play.Near(Heading(Camera.main.transform), player.forward);
        Vector3 start = player.position;
        Play.Run("Vertical=1 *20");
        Play.Near(player.forward, (player.position - start).normalized);
    }

    [Fact]
    public void OrbitCameraTurnsWithinItsAnglesPullsInAtWallsAndEasesItsEffectsBack()
    {
        Play.Level();
        Transform cam = Camera.main.transform;
        // A body whose collider is on a child blocks the view as a wall does.
        GameObject cart = new GameObject("Cart", typeof(Rigidbody));
        GameObject side = new GameObject("Side", typeof(BoxCollider));
        side.GetComponent<BoxCollider>().size = new Vector3(10f, 3f, 1f);
        side.transform.parent = cart.transform;
        // The cart sits 2 m behind the player's start, and 30 frames later the camera has pulled
        // in front of z = -1.55.
        cart.transform.position = new Vector3(0f, 2f, -2f);
        Play.Run("*30");
        Assert.True(cam.position.z > -1.55f, "camera at " + cam.position);
        cart.SetActive(false);
        // Pitch is clamped between 330 (that is, -30) and 60 degrees; positive Mouse_Y lowers the
        // angle.
        Play.Run("Mouse_Y=1 *20");
        Assert.Equal(330f, cam.eulerAngles.x, 1);
        Play.Run("Mouse_Y=-1 *30");
        Assert.Equal(60f, cam.eulerAngles.x, 1);
        // Both results fit 8 degrees per frame per unit of axis: 60 - 0.75 × 8 × 10 = 0 for pitch
        // and 0.5 × 8 × 10 = 40 for yaw.
        Play.Run("Mouse_Y=0.75 Mouse_X=0.5 *10");
        Assert.Equal(0f, cam.eulerAngles.x, 1);
        Assert.Equal(40f, cam.eulerAngles.y, 1);
        // A field of view pushed to 150 eases back to near 120 within 20 frames, while the
        // vignette returns to exactly 0.
        Camera.main.fieldOfView = 150f;
        cam.GetComponent<VignetteAndChromaticAberration>().intensity = 0.9f;
        Play.Run("*20");
        Assert.InRange(Camera.main.fieldOfView, 115f, 125f);
        Assert.Equal(0f, cam.GetComponent<VignetteAndChromaticAberration>().intensity);
    }

    [Fact]
    public void AimTakesTheCameraOverTheShoulderTurnsTheBodyAndDrawsTheCrosshair()
    {
        Play.Level();
        GameObject player = Play.Player;
        AimBehaviour aim = player.GetComponent<AimBehaviour>();
        BasicBehaviour manager = player.GetComponent<BasicBehaviour>();
        ThirdPersonOrbitCam orbit = Camera.main.GetComponent<ThirdPersonOrbitCam>();
        // Without MovementScript only aiming turns the body.
        player.GetComponent<MovementScript>().enabled = false;
        // Five frames of turning and then 30 of holding with Aim let the offset reach aimCamOffset
        // and the body face the camera heading; the crosshair shows up as a "texture" line in
        // Host.Drawn.
        Play.Run("Aim Mouse_X=1 *5");
        Play.Run("Aim *30");
        Assert.True(manager.IsCurrentBehaviour(aim.GetBehaviourCode()));
        Play.Near(aim.aimCamOffset, orbit.smoothCamOffset);
        Play.Near(Heading(Camera.main.transform), player.transform.forward);
        Assert.Contains(Host.Drawn, d => d.StartsWith("texture"));
        // Fire3 while aiming moves the camera to the shoulder offset (-0.8, 0, -1).
        Play.Run("Aim Fire3");
        Play.Run("Aim *30");
        Play.Near(new Vector3(-0.8f, 0f, -1f), orbit.smoothCamOffset);
        // Letting go of Aim hands control back, eases the offset to camOffset and stops drawing
        // the crosshair.
        Play.Run("*30");
        Assert.False(manager.IsCurrentBehaviour(aim.GetBehaviourCode()));
        Play.Near(orbit.camOffset, orbit.smoothCamOffset);
        Assert.DoesNotContain(Host.Drawn, d => d.StartsWith("texture"));
    }

    [Fact]
    public void BlinkMarksTheLandingTeleportsThereAndWaitsForTheCooldown()
    {
        Play.Level();
        GameObject player = Play.Player;
        BlinkScript blink = player.GetComponent<BlinkScript>();
        StatTracking stats = player.GetComponent<StatTracking>();
        VignetteAndChromaticAberration vignette = Camera.main.GetComponent<VignetteAndChromaticAberration>();
        // Holding Mouse1 shows the marker at the full 10 m from the focus point.
        Play.Run("Mouse1 *2");
        Assert.True(blink.marker.activeSelf);
        Assert.Equal(10f, Vector3.Distance(blink.marker.transform.position, blink.focusPoint.transform.position), 3);
        // Of two obstacles on the aim, the nearer stops the blink, whatever their order.
        Play.Find("Wall").transform.position = new Vector3(0f, 2f, 10f);
        Play.Find("Crate").transform.position = new Vector3(0f, 2.5f, 8f);
        // The crate at z = 8 is the nearer obstacle, so the marker stops at 7.5, and Jump with
        // Mouse1 held lands the player at 7.25.
        Play.Run("Mouse1");
        Assert.Equal(7.5f, blink.marker.transform.position.z, 3);
        Play.Run("Mouse1 Jump");
        Assert.Equal(7.25f, player.transform.position.z, 3);
        // A blink starts both particles, widens the field of view past 140, raises the vignette
        // past 0.8 and puts the state machine in BlinkState.
        Assert.True(blink.startTeleportParticle.isPlaying && blink.endTeleportParticle.isPlaying);
        Assert.True(Camera.main.fieldOfView > 140f && vignette.intensity > 0.8f);
        Assert.Same(BlinkState.Instance, player.GetComponent<PlayerStateMachine>().CurrentState);
        // A second blink right away is refused by the cooldown and leaves the player at the
        // origin; after 100 frames CanBlink is back and the end particle has stopped.
        player.transform.position = new Vector3(0f, 1f, 0f);
        Play.Run("Mouse1");
        Play.Run("Mouse1 Jump");
        Assert.Equal(new Vector3(0f, 1f, 0f), player.transform.position);
        Play.Run("*100");
        Assert.True(stats.CanBlink);
        Assert.False(blink.endTeleportParticle.isPlaying);
        // Looking level at the low wall from 6 m, the check ray passes over it, and so does the blink.
        Play.Find("Wall").transform.position = new Vector3(0f, 1f, 15f);
        Play.Find("Crate").transform.position = new Vector3(-8f, 0.5f, 12f);
        player.transform.position = new Vector3(0f, 1f, 9f);
        Play.Run("Mouse1");
        // The straight path from the focus point at aim time to the landing point must miss the
        // wall's collider, checked with a ray of exactly that length.
        Vector3 from = blink.focusPoint.transform.position;
        Play.Run("Mouse1 Jump");
        Vector3 to = player.transform.position;
        Assert.True(to.z > 15.5f, "landed at " + to);
        RaycastHit hit;
        Assert.False(Play.Find("Wall").GetComponent<Collider>().Raycast(new Ray(from, to - from), out hit, Vector3.Distance(from, to)));
    }

    [Fact]
    public void NoBlinkWhilePaused()
    {
        Play.Level();
        BlinkScript blink = Play.Player.GetComponent<BlinkScript>();
        // Escape pauses first, so Mouse1 shows no marker, Jump moves nothing and the blink stays
        // available.
        Play.Run("Escape");
        Play.Run("Mouse1");
        Assert.False(blink.marker.activeSelf);
        Play.Run("Mouse1 Jump");
        Assert.Equal(new Vector3(0f, 1f, 0f), Play.Player.transform.position);
        Assert.True(Play.Player.GetComponent<StatTracking>().CanBlink);
    }

    [Fact]
    public void DamageLowersHealthAndTheDialAndDeathComesOnce()
    {
        Play.Level();
        StatTracking stats = Play.Player.GetComponent<StatTracking>();
        Image dial = Play.Get<Image>("HealthDial");
        int deaths = 0;
        StatTracking.DeathAction count = () => deaths++;
        StatTracking.PlayerDeath += count;
        // 30 damage leaves 70 and a dial at 0.7; above half, the colour runs from yellow to green
        // with t = (0.7 - 0.5) / 0.5 = 0.4.
        stats.TakeDamage(30f);
        Play.Run("");
        Assert.Equal(70, stats.Health);
        Assert.Equal(0.7f, dial.fillAmount, 3);
        // Colours are compared as strings, which avoids exact float equality.
        Assert.Equal(Color.Lerp(Color.yellow, Color.green, 0.4f).ToString(), dial.color.ToString());
        // At 10 health the fill is 0.1; below half, the colour runs from red to yellow with t =
        // 0.1 / 0.5 = 0.2.
        stats.TakeDamage(60f);
        Play.Run("");
        Assert.Equal(0.1f, dial.fillAmount, 3);
        Assert.Equal(Color.Lerp(Color.red, Color.yellow, 0.2f).ToString(), dial.color.ToString());
        // 15 damage on 10 health stops at 0 and raises PlayerDeath once; further damage and Kill
        // on a dead player raise nothing.
        stats.TakeDamage(15f);
        Assert.Equal(0, stats.Health);
        Assert.Equal(1, deaths);
        stats.TakeDamage(5f);
        stats.Kill();
        Assert.Equal(1, deaths);
        // Taking the counter off keeps later tests from moving it through the static event.
        StatTracking.PlayerDeath -= count;
    }

    [Fact]
    public void TheKillPlaneKillsThePlayerOnce()
    {
        Play.Level();
        StatTracking stats = Play.Player.GetComponent<StatTracking>();
        int deaths = 0;
        StatTracking.DeathAction count = () => deaths++;
        StatTracking.PlayerDeath += count;
        // Dropped to y = -10, the player dies within five frames and the death event fires once.
        Play.Player.transform.position = new Vector3(0f, -10f, 0f);
        Play.Run("*5");
        StatTracking.PlayerDeath -= count;
        Assert.Equal(0, stats.Health);
        Assert.Equal(1, deaths);
    }

    [Fact]
    public void EOpensANearbyPickupAndThePauseMenuListsItsObjectiveDone()
    {
        Play.Level();
        GameObject documents = Play.Find("Documents");
        PauseMenuManager menu = Play.Get<PauseMenuManager>("PauseMenu");
        // An extra objective that is never completed is added so the menu shows both marks.
        Objectives escape = new GameObject("Escape").AddComponent<Objectives>();
        escape.objectiveText = "Escape";
        menu.objectivesChecker.objectivesList.Add(escape);
        // Standing at z = 5.5 brings up the ItemText prompt for the documents.
        Play.Player.transform.position = new Vector3(0f, 1f, 5.5f);
        Play.Run("");
        Assert.NotNull(Play.Find("ItemText"));
        // E opens the animator, completes the objective and retags the pickup "Used Pick Up"; the
        // prompt is gone on the next frame.
        Play.Run("E");
        Assert.True(documents.GetComponent<Animator>().GetBool("Open"));
        Assert.True(documents.GetComponent<Objectives>().completed);
        Assert.Equal("Used Pick Up", documents.tag);
        Play.Run("");
        Assert.Null(Play.Find("ItemText"));
        Play.Run("Escape");
        // Each objective takes two newlines, then a tick if done or a space if not, a tab and its
        // text.
        Assert.Equal("\n\n✓\tFind the documents\n\n \tEscape", menu.objectivesText.text);
    }

    [Fact]
    public void EOnADeadGuardPutsOnItsLookAndHidesTheBody()
    {
        Play.Level();
        GameObject guard = Play.Guard("CrossbowGuard");
        // It dies already beside the player.
        guard.transform.position = new Vector3(0f, 1f, 0.8f);
        Play.Run("");
        // Killed after a frame beside the player, the guard brings up NPCText. E copies its mesh
        // onto the player's SkinnedMeshRenderer, enters DisguisedState and hides the body.
        guard.GetComponent<NPCHealth>().TakeDamage(100f);
        Play.Run("");
        Assert.NotNull(Play.Find("NPCText"));
        Play.Run("E");
        Assert.Equal("CrossbowGuard", Play.Player.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.name);
        Assert.Same(DisguisedState.Instance, Play.Player.GetComponent<PlayerStateMachine>().CurrentState);
        Assert.False(guard.activeSelf);
        Play.Run("");
        Assert.Null(Play.Find("NPCText"));
    }

    [Fact]
    public void Mouse0FromBehindStunsThenKillsTheGuardWhoseBodyGivesTheDisguise()
    {
        Play.Level();
        // The guard waits at its first waypoint, facing the way the player does.
        GameObject guard = Play.Guard("CrossbowGuard");
        AbstractNPCStateMachine ai = guard.GetComponent<AbstractNPCStateMachine>();
        // The player stands 1.5 m behind the guard; at 35 degrees of guard yaw Mouse0 does not
        // stun, while at 25 degrees it does.
        Play.Player.transform.position = guard.transform.position - new Vector3(0f, 0f, 1.5f);
        Play.Run("");
        guard.transform.rotation = Quaternion.Euler(0f, 35f, 0f);
        Play.Run("Mouse0");
        Assert.IsNotType<NPCStunState>(ai.CurrentState);
        guard.transform.rotation = Quaternion.Euler(0f, 25f, 0f);
        // The first Escape pauses, so Mouse0 does nothing; the second unpauses, and Mouse0 then
        // stuns.
        Play.Run("Escape");
        Play.Run("Mouse0");
        Assert.IsNotType<NPCStunState>(ai.CurrentState);
        Play.Run("Escape");
        Play.Run("Mouse0");
        Assert.IsType<NPCStunState>(ai.CurrentState);
        // The stunned guard is still alive after 20 frames and dead by 30.
        Play.Run("*20");
        Assert.False(guard.GetComponent<NPCHealth>().isDead);
        Play.Run("*10");
        Assert.True(guard.GetComponent<NPCHealth>().isDead);
        // Standing on the body, E takes the disguise as in the test above.
        Play.Player.transform.position = guard.transform.position;
        Play.Run("");
        Play.Run("E");
        Assert.Equal("CrossbowGuard", Play.Player.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.name);
    }

    [Fact]
    public void HintFadesInOnEntryOutOnExitAndClicksHideTheCursor()
    {
        Play.Level();
        Transform player = Play.Player.transform;
        // Twenty frames at z = 2 fade the hint up to alpha 0.20, and ten frames back at the start
        // fade it to 0.10, both at 0.01 per frame.
        player.position = new Vector3(0f, 1f, 2f);
        Play.Run("*20");
        Assert.Contains("\"Hold Mouse1 to aim a blink, Jump to blink\" alpha 0.20", Host.Drawn[0]);
        player.position = new Vector3(0f, 1f, 0f);
        Play.Run("*10");
        Assert.EndsWith("alpha 0.10", Host.Drawn[0]);
        Assert.Null(Play.Find("MoveHint"));
        // A Mouse0 click hides a visible cursor.
        Cursor.visible = true;
        Play.Run("Mouse0");
        Assert.False(Cursor.visible);
        // The pause menu would show the cursor too.
        Play.Get<PauseMenuManager>("PauseMenu").enabled = false;
        Play.Run("Escape");
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void OverlayTintsResetAfterMaxTimeAndTheGlitchBurstsThenRestores()
    {
        Play.Level();
        BlurHUDManager blur = Play.Get<BlurHUDManager>("BlurOverlay");
        // With maxTime at 1, a Flash still holds red after 10 frames and has cleared by 55.
        blur.maxTime = 1f;
        blur.Flash(Color.red);
        Play.Run("*10");
        Assert.Equal(Color.red, blur.blurImage.color);
        Play.Run("*45");
        Assert.Equal(Color.clear, blur.blurImage.color);
        // FadeOut starts at red, its alpha is down to about 0.844 after 12 frames, and it reaches
        // clear before 57.
        blur.FadeOut(Color.red);
        Play.Run("*12");
        Assert.Equal(0.844f, blur.blurImage.color.a, 2);
        Play.Run("*45");
        Assert.Equal(Color.clear, blur.blurImage.color);
        // Keep holds the colour well past maxTime.
        blur.Keep(Color.red);
        Play.Run("*60");
        Assert.Equal(Color.red, blur.blurImage.color);

        GameObject screen = Play.Find("GlitchScreen");
        AnalogGlitch analog = screen.GetComponent<AnalogGlitch>();
        DigitalGlitch digital = screen.GetComponent<DigitalGlitch>();
        // StartAnimation turns on both glitch effects, with the digital one at 0.5, and switches
        // the collider off; seven frames later the effects are off, the intensity is 0 and the
        // collider is back.
        screen.GetComponent<ScreenGlitchAnimation>().StartAnimation();
        Play.Run("");
        Assert.True(analog.enabled && digital.enabled);
        Assert.Equal(0.5f, digital.intensity);
        Assert.False(screen.GetComponent<Collider>().enabled);
        Play.Run("*6");
        Assert.False(analog.enabled || digital.enabled);
        Assert.Equal(0f, digital.intensity);
        Assert.True(screen.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void PlayPauseStopsAndRestartsTheSun()
    {
        Play.Level();
        TimeOfDay sun = Play.Get<TimeOfDay>("Sun");
        // The first PlayPause freezes hour over 10 frames, and the second lets it advance again.
        Play.Get<PauseTimeOfDay>("Sun").PlayPause();
        float hour = sun.hour;
        Play.Run("*10");
        Assert.Equal(hour, sun.hour);
        Play.Get<PauseTimeOfDay>("Sun").PlayPause();
        Play.Run("*10");
        Assert.True(sun.hour > hour);
    }

    [Fact]
    public void TheIndicatorFollowsTheMouseAndTheMarkerItsWorldPoint()
    {
        Play.Level();
        // The indicator's anchored position takes the raw mouse coordinates, and the marker sits
        // at their world point at depth 0.
        Play.Run("mouse=100,200");
        Vector2 indicator = ((RectTransform)Play.Find("Input Indicator").transform).anchoredPosition;
        Assert.Equal(new Vector3(100f, 200f, 0f), (Vector3)indicator);
        Play.Near(Camera.main.ScreenToWorldPoint(new Vector3(100f, 200f, 0f)), Play.Find("MouseMarker").transform.position);
    }

    [Fact]
    public void TestControllersMoveTurnFlyAndLog()
    {
        Play.Level();
        GameObject guard = Play.Guard("CrossbowGuard");
        // The tester with AIMovementTest aimed at the crossbow guard, the LevelTestCamera, a
        // CameraScript orbiting a model and a TestEnemyScript dummy are all built by hand here.
        GameObject tester = new GameObject("Tester");
        tester.transform.position = new Vector3(0f, 1f, 5f);
        tester.AddComponent<Rigidbody>();
        tester.AddComponent<AIMovementTest>().enemy = guard;
        Transform fly = new GameObject("FlyCamera").AddComponent<LevelTestCamera>().transform;
        Transform model = new GameObject("Model").transform;
        GameObject cam = new GameObject("ModelCamera");
        cam.transform.parent = model;
        cam.transform.localPosition = new Vector3(0f, 0f, -5f);
        CameraScript follow = cam.AddComponent<CameraScript>();
        follow.modelTransform = model;
        follow.focusPoint = new GameObject("Focus").transform;
        TestEnemyScript dummy = new GameObject("Dummy").AddComponent<TestEnemyScript>();

        // With the mouse at the left edge the tester turns toward -x and Space kills its enemy,
        // while the fly camera stands at (0, 0, 3).
        Play.Run("mouse=0,540 Space *3");
        Assert.True(tester.transform.forward.x < 0f);
        Assert.True(guard.GetComponent<NPCHealth>().isDead);
        Play.Near(new Vector3(0f, 0f, 3f), fly.position);
        // At the right edge the tester turns toward +x; Horizontal for 10 frames takes it to x =
        // 1.08 and turns the fly camera to 12 degrees of yaw.
        Play.Run("mouse=1920,540 Horizontal=1 *10");
        Assert.True(tester.transform.forward.x > 0f);
        Assert.Equal(1.08f, tester.transform.position.x, 2);
        Assert.Equal(12f, fly.eulerAngles.y, 1);
        Vector3 at = fly.position;
        // Space moves the fly camera one unit along its forward.
        Play.Run("Space");
        Play.Near(at + fly.forward, fly.position);
        // Mouse_X at 1 for 10 frames turns the model to 40 degrees, while the camera's local
        // height becomes 3 and it keeps facing the focus point.
        Play.Run("Mouse_X=1 Mouse_Y=0.8 *10");
        Assert.Equal(40f, model.eulerAngles.y, 1);
        Assert.Equal(3f, cam.transform.localPosition.y);
        Play.Near(cam.transform.forward, (follow.focusPoint.position - cam.transform.position).normalized);

        // The dummy's console lines are captured and compared with line endings normalized.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        dummy.Damage();
        dummy.Flashed();
        Console.SetOut(console);
        Assert.Equal("Enemy hit\nFlashed\n", log.ToString().Replace("\r", ""));
    }
}
