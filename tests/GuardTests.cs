/*
 * Drives the guard, crossbow, sleeper and worker NPCs through a loaded level and checks their
 * state machines, sight, health, spawn points, alerts and sounds. Each test calls Play.Level first
 * and switches off the spawn points it does not need with Keep. It then places the player or
 * scenery with Put or by setting positions directly, advances frames with Play.Run, and asserts on
 * CurrentState, AlertSystem.NumberOfAlerts and component fields. The "*N" frame counts are chosen
 * so each assertion falls inside the window where the asserted state holds, so changing speeds,
 * timers or the level layout means retiming them.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class GuardTests
{
    /// <summary>
    /// Reads the state through the AbstractNPCStateMachine base, so it serves guards and workers
    /// alike; an object without that component throws a NullReferenceException here.
    /// </summary>
    static IAIState State(GameObject npc)
    {
        return npc.GetComponent<AbstractNPCStateMachine>().CurrentState;
    }

    // Leaves only the guards of the spawn points named.
    static void Keep(params string[] spawns)
    {
        // All four spawn points are always touched, so one left out of spawns is switched off and
        // Keep() with no names switches off every one; a name outside the fixed four is ignored.
        foreach (string spawn in new[] { "GuardSpawn", "CrossbowSpawn", "SleeperSpawn", "WorkerSpawn" })
            Play.Find(spawn).SetActive(Array.IndexOf(spawns, spawn) >= 0);
    }

    static void Put(GameObject go, float x, float z)
    {
        // Height is pinned at 1 so every placement sits on the guards' level, leaving only x and z
        // to each test.
        go.transform.position = new Vector3(x, 1f, z);
    }

    [Fact]
    public void ArmedGuardPatrolsShootsChasesSearchesAndPatrolsAgain()
    {
        Play.Level();
        Keep("GuardSpawn");
        GameObject guard = Play.Guard("Guard"), player = Play.Player;
        // Thirty frames bring the guard to its first waypoint and 290 more to the second; after
        // 100 more it is back between z 1 and 9 on its way back.
        Play.Run("*30");
        Play.Near(Play.Find("Waypoint1").transform.position, guard.transform.position);
        Play.Run("*290");
        Play.Near(Play.Find("Waypoint2").transform.position, guard.transform.position);
        Play.Run("*100");
        Assert.InRange(guard.transform.position.z, 1f, 9f);
        // The player goes 5 m ahead and 3 m to the side, about 31 degrees off the guard's heading;
        // two frames later the guard is shooting and exactly one alert is raised.
        player.transform.position = guard.transform.position + guard.transform.forward * 5f + guard.transform.right * 3f;
        Vector3 sighting = player.transform.position;
        Play.Run("*2");
        Assert.IsType<AIShootingState>(State(guard));
        Assert.Equal(1, AlertSystem.NumberOfAlerts);
        // While shooting, the guard holds its place and turns to within 2 degrees of where the
        // player stood.
        Vector3 at = guard.transform.position;
        Play.Run("*50");
        Play.Near(at, guard.transform.position);
        Assert.InRange(Vector3.Angle(guard.transform.forward, sighting - at), 0f, 2f);
        // With the player gone, the guard chases to the sighting point and after 220 more frames
        // is searching, heading for one of the hiding spots its EnemySight lists as in range. The
        // single alert lasts through chase and search and drops to zero only when patrol resumes.
        Put(player, -50f, -50f);
        Play.Run("*100");
        Assert.IsType<AIChasingState>(State(guard));
        Play.Near(sighting, guard.transform.position);
        Play.Run("*220");
        Assert.IsType<AISearchAreaState>(State(guard));
        Vector3 spot = guard.GetComponent<NavMeshAgent>().destination;
        Assert.Contains(guard.GetComponent<EnemySight>().hidingSpotsInRange, t => t.position == spot);
        Assert.Equal(1, AlertSystem.NumberOfAlerts);
        Play.Run("*400");
        Assert.IsType<AIPatrollingState>(State(guard));
        Assert.Equal(0, AlertSystem.NumberOfAlerts);
    }

    [Fact]
    public void SearchOutlivesASpotLeavingRangeAndEndsBeforeTheNextSighting()
    {
        Play.Level();
        Keep("GuardSpawn");
        GameObject guard = Play.Guard("Guard"), player = Play.Player;
        AIMovement sm = guard.GetComponent<AIMovement>();
        Transform first = Play.Find("HidingSpot1").transform, second = Play.Find("HidingSpot2").transform;
        // HidingSpot1 goes beside the sighting point so that it is in range when the search
        // starts.
        Put(first.gameObject, 20f, 8f);
        Put(player, 20f, 5f);
        Play.Run("*2");
        Put(player, -50f, -50f);
        // Runs one frame at a time until the search turns to the second spot; the cap of 1000
        // keeps the loop finite and leaves the asserts below to fail if that never happens.
        for (int i = 0; i < 1000 && sm.nav.destination != second.position; i++)
            Play.Run("");
        // The first spot leaves range while the guard heads for the second.
        Put(first.gameObject, -50f, -50f);
        Play.Run("");
        Assert.IsType<AISearchAreaState>(sm.CurrentState);
        // A sighting during the search goes straight into shooting.
        player.transform.position = guard.transform.position + guard.transform.forward * 5f;
        Play.Run("*2");
        Assert.IsType<AIShootingState>(sm.CurrentState);
        // The player shows as the chase wait ends: with no spot in range the search ends on its
        // first frame, and the patrol then takes up the sighting and raises the alert again.
        Put(second.gameObject, -50f, -50f);
        Put(player, -50f, -50f);
        // Stops on the last chasing frame. The loop continues while the guard is not chasing, or
        // while adding the next deltaTime would still leave chaseTimer short of chaseWaitTime, so
        // it exits once one more frame ends the wait.
        for (int i = 0; i < 1000 && (!(sm.CurrentState is AIChasingState) || sm.chaseTimer + Time.deltaTime < sm.chaseWaitTime); i++)
            Play.Run("");
        player.transform.position = guard.transform.position + guard.transform.forward * 5f;
        Play.Run("*3");
        Assert.IsType<AIShootingState>(sm.CurrentState);
        // One alert, not two: the alert dropped with the ended search, and the new sighting raised
        // a single fresh one.
        Assert.Equal(1, AlertSystem.NumberOfAlerts);
    }

    [Fact]
    public void PistolShotHurtsAndCrossbowBoltSticksThenGoes()
    {
        Play.Level();
        Keep("GuardSpawn", "CrossbowSpawn");
        GameObject player = Play.Player;
        // Two frames at (20, 5) are enough for one pistol hit, taking 10 points off 100.
        Put(player, 20f, 5f);
        Play.Run("*2");
        Assert.Equal(90, player.GetComponent<StatTracking>().Health);
        // A shot whose animation event comes once the player is out of range misses.
        Put(player, 20f, 150f);
        // SendMessage runs FirePistol at once, as the animation event would, while the player is
        // 150 m away.
        Play.Guard("Guard").SendMessage("FirePistol");
        Assert.Equal(90, player.GetComponent<StatTracking>().Health);
        // With the armed guard switched off, the crossbow guard is the only one shooting at (-20,
        // 6).
        Play.Find("GuardSpawn").SetActive(false);
        Put(player, -20f, 6f);
        Play.Run("*2");
        GameObject bolt = Play.Find("Bolt(Clone)");
        Assert.True(bolt.GetComponent<Rigidbody>().velocity.z > 0f);
        Play.Run("*10");
        // Ten frames later the bolt has stuck: it is parented to the player and has lost its
        // Rigidbody and Collider, so it rides along without further hits.
        Assert.Same(player.transform, bolt.transform.parent);
        Assert.Null(bolt.GetComponent<Rigidbody>());
        Assert.Null(bolt.GetComponent<Collider>());
        // A second bolt a second later; each goes five seconds after it was fired, oldest first.
        Play.Run("*50");
        // Counting from the first shot, the bolt still exists after 2 + 10 + 50 + 180 = 242 frames
        // and is gone by 262. The second bolt, fired about 50 frames later, survives until the
        // final 50. Moving the player to z = -50 first means the last Find sees no newer bolt.
        Put(player, -20f, -50f);
        Play.Run("*180");
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null on the held
        // reference would not.
        Assert.True(bolt != null);
        Play.Run("*20");
        Assert.True(bolt == null);
        Assert.NotNull(Play.Find("Bolt(Clone)"));
        Play.Run("*50");
        Assert.Null(Play.Find("Bolt(Clone)"));
    }

    [Fact]
    public void UnarmedGuardFetchesAidThenHidesAndGoesAgainOnANewSighting()
    {
        Play.Level();
        Keep("GuardSpawn", "WorkerSpawn");
        GameObject guard = Play.Guard("Guard"), worker = Play.Guard("Worker"), player = Play.Player;
        // At (14, 12) the worker sees the player and goes for aid instead of the guard reacting
        // itself.
        Put(player, 14f, 12f);
        Play.Run("*2");
        Assert.IsType<AIPassiveFindingAidState>(State(worker));
        Put(player, -50f, -50f);
        // It hands over on reaching the aid, while the aid still walks its route.
        Play.Run("*90");
        Assert.IsType<AIChasingState>(State(guard));
        Play.Near(new Vector3(14f, 1f, 12f), guard.GetComponent<EnemySight>().personalLastSighting);
        Assert.Equal(1, AlertSystem.NumberOfAlerts);
        Assert.IsType<AIPassiveHidingState>(State(worker));
        Play.Run("*100");
        // The worker reaches HidingSpot2 within the next 100 frames, and a player 3 m in front of
        // it sends it for aid again.
        Play.Near(Play.Find("HidingSpot2").transform.position, worker.transform.position);
        player.transform.position = worker.transform.position + worker.transform.forward * 3f;
        Play.Run("*2");
        Assert.IsType<AIPassiveFindingAidState>(State(worker));
        // The chasing guard's alert goes with it.
        guard.GetComponent<NPCHealth>().TakeDamage(100f);
        Assert.Equal(0, AlertSystem.NumberOfAlerts);
    }

    [Fact]
    public void HitLastsAFrameStunFreezesAndAFatalHitKills()
    {
        Play.Level();
        Keep("GuardSpawn", "SleeperSpawn");
        GameObject guard = Play.Guard("Guard"), player = Play.Player, sleeper = Play.Find("SleeperSpawn").transform.GetChild(0).gameObject;
        AIMovement sm = guard.GetComponent<AIMovement>();
        NPCHealth health = guard.GetComponent<NPCHealth>();
        // The patrol state object after 60 frames is kept so the test can check that hit and stun
        // hand back that very instance.
        Play.Run("*60");
        IAIState patrol = sm.CurrentState;
        // 40 of 100 is not fatal, so TakeDamage returns false, and the hit state lasts exactly one
        // frame.
        Assert.False(health.TakeDamage(40f));
        Assert.IsType<NPCHitState>(sm.CurrentState);
        Play.Run("");
        Assert.Same(patrol, sm.CurrentState);
        // A one-second stun holds the guard in place through 45 frames and has ended by 55, after
        // which the patrol moves it on up in z.
        health.Stun(1f);
        Vector3 at = guard.transform.position;
        Play.Run("*45");
        Assert.IsType<NPCStunState>(sm.CurrentState);
        Play.Near(at, guard.transform.position);
        Play.Run("*10");
        Assert.Same(patrol, sm.CurrentState);
        Assert.True(guard.transform.position.z > at.z);
        player.transform.position = guard.transform.position + guard.transform.forward * 5f;
        Play.Run("*2");
        Assert.Equal(1, AlertSystem.NumberOfAlerts);
        // 40 + 60 reaches 100, so this hit returns true, clears the alert raised two frames before
        // and stops the NavMeshAgent.
        Assert.True(health.TakeDamage(60f));
        Assert.Equal(0, AlertSystem.NumberOfAlerts);
        Assert.True(sm.nav.isStopped);
        sleeper.GetComponent<NPCHealth>().TakeDamage(100f);
        at = guard.transform.position;
        // Over 550 frames the dead guard's body stays put, while GuardSpawn ends with two children
        // and SleeperSpawn with one.
        Play.Run("*550");
        Play.Near(at, guard.transform.position);
        Assert.Equal(2, Play.Find("GuardSpawn").transform.childCount);
        Assert.Equal(1, Play.Find("SleeperSpawn").transform.childCount);
    }

    [Fact]
    public void SpawnPointsSpawnRespawnSpawnAtOnceAndRecallSleepers()
    {
        Play.Level();
        GameObject guard = Play.Guard("Guard"), sleeper = Play.Find("SleeperSpawn").transform.GetChild(0).gameObject;
        AIMovement sm = guard.GetComponent<AIMovement>();
        // The spawned guard takes its spawn point and that point's two waypoints, in order.
        Assert.Same(Play.Get<SpawnPoint>("GuardSpawn"), sm.spawnPoint);
        Assert.Equal(new[] { Play.Find("Waypoint1").transform, Play.Find("Waypoint2").transform }, sm.patrolWayPoints);
        guard.GetComponent<NPCHealth>().TakeDamage(100f);
        // The sleeper is moved out to (30, 6) so its later recall can be watched.
        Put(sleeper, 30f, 6f);
        // The replacement appears between 490 and 510 frames after the death; until then the body
        // is the only child.
        Play.Run("*490");
        Assert.Equal(1, Play.Find("GuardSpawn").transform.childCount);
        Play.Run("*20");
        Assert.Equal(2, Play.Find("GuardSpawn").transform.childCount);
        // InstantSpawn adds a child at once, without running a frame.
        Play.Get<SpawnPoint>("CrossbowSpawn").InstantSpawn();
        Assert.Equal(2, Play.Find("CrossbowSpawn").transform.childCount);
        // The sleeper stays where it was put through 880 more frames, is back between z 0.5 and
        // 5.5 after 150 more, and is destroyed within another 150.
        Play.Run("*880");
        Play.Near(new Vector3(30f, 1f, 6f), sleeper.transform.position);
        Play.Run("*150");
        Assert.InRange(sleeper.transform.position.z, 0.5f, 5.5f);
        Play.Run("*150");
        Assert.True(sleeper == null);
    }

    [Fact]
    public void ChasingGuardShootsOnSeeingThePlayerAgain()
    {
        Play.Level();
        Keep("GuardSpawn");
        GameObject guard = Play.Guard("Guard"), player = Play.Player;
        // Two frames out of view make the guard chase, and two back in view return it to shooting.
        Put(player, 20f, 5f);
        Play.Run("*2");
        Put(player, -50f, -50f);
        Play.Run("*2");
        Assert.IsType<AIChasingState>(State(guard));
        Put(player, 20f, 5f);
        Play.Run("*2");
        Assert.IsType<AIShootingState>(State(guard));
    }

    [Fact]
    public void AfterThePlayersDeathGuardsPatrolAndIgnoreHim()
    {
        Play.Level();
        Keep("GuardSpawn", "WorkerSpawn");
        GameObject guard = Play.Guard("Guard"), worker = Play.Guard("Worker"), player = Play.Player;
        Put(player, 16f, 12f);
        Play.Run("*2");
        Assert.IsType<AIShootingState>(State(guard));
        Assert.IsType<AIPassiveFindingAidState>(State(worker));
        Put(player, -50f, -50f);
        Play.Run("*2");
        Assert.IsType<AIChasingState>(State(guard));
        // Kill leaves the player dead while the guard chases. Put back in view he is still seen,
        // yet both NPCs return to patrol states.
        player.GetComponent<StatTracking>().Kill();
        Put(player, 16f, 12f);
        Play.Run("*20");
        Assert.True(guard.GetComponent<EnemySight>().playerInSight);
        Assert.IsType<AIPatrollingState>(State(guard));
        Assert.IsType<AIPassivePatrollingState>(State(worker));
    }

    [Fact]
    public void GuardsDoNotSeeAPlayerInAnUnknownDisguise()
    {
        Play.Level();
        Keep("GuardSpawn", "CrossbowSpawn");
        GameObject guard = Play.Guard("Guard"), body = Play.Guard("CrossbowGuard"), player = Play.Player;
        body.GetComponent<NPCHealth>().TakeDamage(100f);
        // One frame beside the body lets the interaction find it; E then takes its look and hides
        // it.
        player.transform.position = body.transform.position;
        Play.Run("");
        Play.Run("E");
        Assert.False(body.activeSelf);
        // In a disguise not listed in knownDisguises the player is not seen at all; adding
        // "CrossbowGuard" makes the same guard shoot within two frames.
        Put(player, 20f, 5f);
        Play.Run("*3");
        Assert.False(guard.GetComponent<EnemySight>().playerInSight);
        Assert.IsType<AIPatrollingState>(State(guard));
        Play.Get<LastPlayerSighting>("GameController").knownDisguises.Add("CrossbowGuard");
        Play.Run("*2");
        Assert.IsType<AIShootingState>(State(guard));
    }

    [Fact]
    public void AlertsCountEachAlertedGuardAndNeverGoBelowZero()
    {
        Play.Level();
        Keep("GuardSpawn", "SleeperSpawn");
        // At (25, 8) both the guard and the sleeper see the player, so each adds its own alert.
        Put(Play.Player, 25f, 8f);
        Play.Run("*2");
        Assert.Equal(2, AlertSystem.NumberOfAlerts);
        Play.Guard("Guard").GetComponent<NPCHealth>().TakeDamage(100f);
        Assert.Equal(1, AlertSystem.NumberOfAlerts);
        // Removing 3 from a count of 1 stops at zero rather than going negative, and HasAlert
        // follows the count.
        AlertSystem.RemoveAlert(3);
        Assert.Equal(0, AlertSystem.NumberOfAlerts);
        Assert.False(AlertSystem.HasAlert);
    }

    [Fact]
    public void EnemySoundPlaysEachClipOnItsAnimationEvent()
    {
        Play.Level();
        Keep("GuardSpawn");
        GameObject guard = Play.Guard("Guard");
        // Console output is captured to collect the "[audio]" lines and restored before any
        // assert.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // Four clips arrive in order: the footstep event sent directly, the attack when shooting
        // starts, the hit from 40 damage and the death from the 60 that brings the total to 100.
        guard.SendMessage("FootStepSound");
        Put(Play.Player, 20f, 5f);
        Play.Run("*2");
        guard.GetComponent<NPCHealth>().TakeDamage(40f);
        guard.GetComponent<NPCHealth>().TakeDamage(60f);
        Console.SetOut(console);
        string[] sounds = Array.FindAll(output.ToString().Replace("\r", "").Split('\n'), l => l.StartsWith("[audio]"));
        Assert.Equal(new[] { "[audio] Guard footstep", "[audio] Guard attack", "[audio] Guard hit", "[audio] Guard death" }, sounds);
    }

    [Fact]
    public void SightNeedsRangeFieldOfViewAndAClearLine()
    {
        Play.Level();
        Keep("GuardSpawn");
        GameObject player = Play.Player, wall = Play.Find("Wall");
        EnemySight sight = Play.Guard("Guard").GetComponent<EnemySight>();
        // Each of the first three placements fails one condition: (20, 13.5) is out of range, (12,
        // 1) is outside the field of view, and at (20, 8) the wall moved to (20, 4) blocks the
        // line.
        Put(player, 20f, 13.5f);
        Play.Run("");
        Assert.False(sight.playerInSight);
        Put(player, 12f, 1f);
        Play.Run("");
        Assert.False(sight.playerInSight);
        Put(wall, 20f, 4f);
        Put(player, 20f, 8f);
        Play.Run("");
        Assert.False(sight.playerInSight);
        // With no sighting yet, personalLastSighting still holds the controller's resetPosition.
        Assert.Equal(Play.Get<LastPlayerSighting>("GameController").resetPosition, sight.personalLastSighting);
        // Moving the wall aside clears the line, and the sighting point becomes the player's
        // position.
        Put(wall, 0f, 15f);
        Play.Run("");
        Assert.True(sight.playerInSight);
        Play.Near(player.transform.position, sight.personalLastSighting);
    }

    [Fact]
    public void AidIsTheOtherLivingArmedGuardsAndSpotsWithinViewRadius()
    {
        Play.Level();
        Keep("CrossbowSpawn", "SleeperSpawn", "WorkerSpawn");
        GameObject crossbow = Play.Guard("CrossbowGuard"), worker = Play.Guard("Worker");
        EnemySight sight = worker.GetComponent<EnemySight>();
        // The list instance is held to show that later frames refill the same list rather than
        // replacing it.
        var aid = sight.aidInRange;
        Put(crossbow, 14f, 12f);
        Put(worker, 14f, 17f);
        Play.Run("");
        // From (14, 17) the worker counts the crossbow guard as aid and only HidingSpot1 as a
        // spot, while the crossbow guard counts no aid of its own.
        Assert.Equal(new[] { crossbow.transform }, sight.aidInRange);
        Assert.Equal(new[] { Play.Find("HidingSpot1").transform }, sight.hidingSpotsInRange);
        Assert.Empty(crossbow.GetComponent<EnemySight>().aidInRange);
        // Once dead, the crossbow guard drops out of the list on the next frame.
        crossbow.GetComponent<NPCHealth>().TakeDamage(100f);
        Play.Run("");
        Assert.Empty(sight.aidInRange);
        Assert.Same(aid, sight.aidInRange);
        // With no aid to run to, a sighting at its waypoint sends it straight into hiding.
        Put(worker, 14f, 8f);
        Put(Play.Player, 14f, 4f);
        // Captured output must not contain "Error" while the worker goes into hiding without any
        // aid.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        Play.Run("*3");
        Console.SetOut(console);
        Assert.IsType<AIPassiveHidingState>(State(worker));
        Assert.DoesNotContain("Error", output.ToString());
    }
}
