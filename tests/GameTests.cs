/*
 * Plays each job through the scene that Program.Build makes, feeding it Program.Play lines and
 * checking the returned status or the objects themselves. Each test begins with Engine.Start,
 * which clears the scene, coroutines, started scripts, contacts and held keys. Statuses show 1/60
 * s steps rounded to two places, so one frame reads as time 0.02, and at speed 10 it moves 0.17.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each job played through the scene that the start builds, one typed line at a time.
/// </summary>
public class GameTests
{
    static GameObject Start(string controller)
    {
        Engine.Start(() => Program.Build(controller));
        return GameObject.Find("Player");
    }

    /// <summary>
    /// Console output goes to a buffer and is restored in finally, even if the action throws, so
    /// Debug.Log lines and errors the engine prints can be compared.
    /// </summary>
    static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Checks the copy's height exactly and that x and z are whole numbers from -100 to 99. It also
    /// checks that the prefab had count materials and that the copy's renderer uses one of them.
    /// </summary>
    static void AssertSpawned(Component spawned, float y, Material[] materials, int count)
    {
        Vector3 position = spawned.transform.position;
        Assert.Equal(y, position.y);
        Assert.InRange(position.x, -100, 99);
        Assert.InRange(position.z, -100, 99);
        Assert.Equal(Math.Round(position.x), position.x);
        Assert.Equal(Math.Round(position.z), position.z);
        Assert.Equal(count, materials.Length);
        Assert.Contains(spawned.GetComponent<Renderer>().sharedMaterial, materials);
    }

    [Fact]
    public void SpaceStartsTheFlightThatTheMouseSteersAndZAndXRaiseAndLower()
    {
        Start("Player2");
        Assert.Equal("pos (0.00, 3.00, 0.00) time 0.00 fuel 100 lives 3 help on music off enemies 0 stones 0", Program.Play("30 mouse=18,0"));
        Assert.StartsWith("pos (0.00, 3.00, 0.17) time 0.02 fuel 100 lives 3 help off music on", Program.Play("Space"));
        // After the 18 mouse step the heading is along x: x grows by one frame's 0.17 and z stays.
        Assert.StartsWith("pos (0.17, 3.00, 0.17) time 0.03", Program.Play("mouse=18,0"));
        Assert.StartsWith("pos (1.17, 4.00, 0.17) time 0.13", Program.Play("6 Z"));
        Assert.StartsWith("pos (1.67, 3.50, 0.17) time 0.18", Program.Play("3 X"));
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Program.Play("Escape");
        // Removed again because the event is static and would otherwise outlive this test.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void FuelDrainsEveryHalfSecondAndAnEmptyTankEndsTheGame()
    {
        GameObject player = Start("Player2");
        Program.Play("Space");
        Assert.Contains("fuel 99 ", Program.Play("31"));
        // Set to 1 so the next drain empties the tank; after that the status no longer changes.
        player.GetComponent<Player2>().fuel = 1;
        string over = Program.Play("31");
        Assert.Contains("fuel 0 lives 3 help on", over);
        Assert.Equal(over, Program.Play("10"));
    }

    [Fact]
    public void EnemiesSpawnOnlyWhileRunningWearAMaterialTurnAndExpire()
    {
        Start("Player2");
        Assert.EndsWith("enemies 0 stones 0", Program.Play("70"));
        Program.Play("Space mouse=3,0");
        // Space and 62 more frames, 63 in all, leave exactly one enemy.
        Program.Play("62 mouse=3,0");
        Mabel enemy = Assert.Single(Object.FindObjectsOfType<Mabel>());
        AssertSpawned(enemy, 3, enemy.material, 10);
        Vector3 facing = enemy.transform.forward;
        Program.Play("4 mouse=3,0");
        Assert.NotEqual(facing, enemy.transform.forward);
        Program.Play("300 mouse=3,0");
        Assert.DoesNotContain(enemy, Object.FindObjectsOfType<Mabel>());
    }

    [Fact]
    public void OnlyTheCapsuleLosesALifeToAnEnemyAndTheThirdHitEndsTheGame()
    {
        GameObject player = Start("Player2");
        Program.Play("Space mouse=3,0");
        Program.Play("62 mouse=3,0");
        Mabel enemy = Object.FindObjectsOfType<Mabel>().Single();
        Stone stone = Object.FindObjectsOfType<Stone>().Single();
        enemy.transform.position = stone.transform.position = GameObject.Find("Ball").transform.position;
        // On the ball, neither the enemy nor the stone costs a life, changes speed or is removed.
        Assert.Contains("lives 3", Program.Play("mouse=3,0"));
        Assert.Equal(10, player.GetComponent<Player2>().speed);
        Assert.Contains(enemy, Object.FindObjectsOfType<Mabel>());
        Assert.Contains(stone, Object.FindObjectsOfType<Stone>());
        for (int hit = 1; hit <= 3; hit++)
        {
            Program.Play("60 mouse=3,0");
            Mabel touching = Object.FindObjectsOfType<Mabel>().Last();
            touching.transform.position = player.transform.position;
            // Each hit disables the next life icon and removes that enemy; the third hit also
            // shows help again.
            Assert.Contains($"lives {3 - hit} help {(hit == 3 ? "on" : "off")}", Program.Play("mouse=3,0"));
            Assert.False(GameObject.Find($"Life{hit}").GetComponent<Image>().enabled);
            Assert.DoesNotContain(touching, Object.FindObjectsOfType<Mabel>());
        }
        string over = Program.Play("mouse=3,0");
        Assert.Equal(over, Program.Play("10 mouse=3,0"));
    }

    [Fact]
    public void StonesSpawnAddTenFuelUpToAHundredRaiseSpeedAndExpire()
    {
        GameObject player = Start("Player2");
        Player2 game = player.GetComponent<Player2>();
        Program.Play("Space mouse=3,0");
        Program.Play("62 mouse=3,0");
        Stone first = Assert.Single(Object.FindObjectsOfType<Stone>());
        AssertSpawned(first, 2.5f, first.material, 6);
        // Each stone adds 10 fuel up to 100, so 95 becomes 100 and 100 stays 100, and the two
        // stones together raise speed from 10 to 10.2.
        foreach (int fuel in new[] { 95, 100 })
        {
            Program.Play("61 mouse=3,0");
            Stone stone = Object.FindObjectsOfType<Stone>().Last();
            game.fuel = fuel;
            stone.transform.position = player.transform.position + player.transform.forward;
            Program.Play("mouse=3,0");
            Assert.Equal(100, game.fuel);
            Assert.DoesNotContain(stone, Object.FindObjectsOfType<Stone>());
        }
        Assert.Equal(10.2f, game.speed, 4);
        Program.Play("1100");
        Assert.DoesNotContain(first, Object.FindObjectsOfType<Stone>());
    }

    [Fact]
    public void FlyingIntoAWallEndsTheGameAndSpaceLoadsTheSceneAnew()
    {
        Start("Player2");
        Program.Play("Space");
        string over = Program.Play("650");
        // The wall at z 106 is 10 deep and the player 1 deep, so the boxes meet once 2 × (106 − z)
        // < 11, and the flight stops just past z 100.5.
        Assert.StartsWith("pos (0.00, 3.00, 100.", over);
        Assert.Contains("help on", over);
        // Position, time, fuel, lives, help and music stay unchanged after the game has ended.
        Assert.StartsWith(over.Split(" enemies")[0], Program.Play("10"));
        Program.Play("Space");
        // Space after the end loads scene 0 at the end of that frame, so the next frame shows the
        // first status again.
        Assert.Equal("pos (0.00, 3.00, 0.00) time 0.00 fuel 100 lives 3 help on music off enemies 0 stones 0", Program.Play("1"));
    }

    [Fact]
    public void TheBallDriftsAndLogsOnceWhenThePlayerFliesThroughIt()
    {
        Start("Player2");
        Program.Play("30");
        // In 30 frames, half a second, the ball moves from z 10 to 11 along its forward axis.
        Assert.Equal(11, GameObject.Find("Ball").transform.position.z, 3);
        string status = null;
        // Neither box is a trigger, so flying through gives one OnCollisionEnter, which is logged
        // once; no new enter is sent while the boxes still overlap.
        Assert.Equal("ball collide" + Environment.NewLine, Output(() => status = Program.Play("90 Space")));
        // Time counts from Space, so 90 frames read 1.50, and the player is at 10 × 1.5 = 15.
        Assert.StartsWith("pos (0.00, 3.00, 15.00) time 1.50", status);
        Transform ball = GameObject.Find("Ball").transform;
        ball.Rotate(0, 90, 0);
        Program.Play("30");
        // By now the ball's z is 10 + 2 × 2 = 14; turned 90° about y, it then moves along x from 0
        // to 1 in half a second.
        Assert.Equal("(1.00, 3.00, 14.00)", ball.position.ToString());
    }

    [Fact]
    public void TheWalkerWalksTurnsLooksClimbsAndJumpsOnlyFromTheFloor()
    {
        Start("Player");
        Transform camera = GameObject.Find("Camera").transform;
        Assert.StartsWith("pos (0.00, 3.00, 0.00)", Program.Play("Space"));
        // Space at y 3 leaves y at 3.00; 60 frames bring the walker down to y 0, where Move holds
        // it.
        Assert.StartsWith("pos (0.00, 0.00, 0.00)", Program.Play("60"));
        Assert.StartsWith("pos (0.00, 0.00, 5.00)", Program.Play("30 W"));
        Assert.StartsWith("pos (-5.00, 0.00, 5.00)", Program.Play("30 A"));
        // W with D moves 5 in total, not 5 on each axis: 5 / √2 ≈ 3.54 each, so −5 + 3.54 = −1.46
        // and 5 + 3.54 = 8.54.
        Assert.StartsWith("pos (-1.46, 0.00, 8.54)", Program.Play("30 W D"));
        Program.Play("mouse=18,0");
        Assert.StartsWith("pos (3.54, 0.00, 8.54)", Program.Play("30 W"));
        Program.Play("mouse=0,2");
        Assert.InRange(camera.forward.y, 0.1f, 0.2f);
        Program.Play("mouse=0,100");
        // A large upward mouse step stops the camera's pitch at 45°, where forward.y is sin 45° ≈
        // 0.7071.
        Assert.Equal(0.7071f, camera.forward.y, 3);
        Assert.StartsWith("pos (3.54, 0.92, 8.54)", Program.Play("6 Z"));
        Assert.StartsWith("pos (3.54, 0.00, 8.54)", Program.Play("30 X"));
        // On the floor Space does lift the walker: y is 0.08 after one frame and back at 0 60
        // frames later.
        Assert.StartsWith("pos (3.54, 0.08, 8.54)", Program.Play("Space"));
        Assert.StartsWith("pos (3.54, 0.00, 8.54)", Program.Play("60"));
    }

    [Fact]
    public void TheRunnerWaitsForSpaceFliesTurnsAndStopsOnceAtAWallHit()
    {
        GameObject player = Start("GameLogic");
        Assert.StartsWith("pos (0.00, 3.00, 0.00)", Program.Play("30 mouse=18,0"));
        Assert.StartsWith("pos (0.00, 3.00, 0.17)", Program.Play("Space"));
        Assert.StartsWith("pos (0.17, 3.00, 0.17)", Program.Play("mouse=18,0"));
        GameLogic runner = player.GetComponent<GameLogic>();
        // Two WallHit calls log "Wall Hit" once, and the runner then stays put.
        Assert.Equal("Wall Hit" + Environment.NewLine, Output(() =>
        {
            runner.WallHit();
            runner.WallHit();
        }));
        Assert.StartsWith("pos (0.17, 3.00, 0.17)", Program.Play("10"));
    }

    [Fact]
    public void TheStartRefusesAnUnknownControllerAndSkipsALineWithAnUnknownKey()
    {
        Assert.Equal(1, Program.Main(new[] { "Ball" }));
        Start("Player2");
        // A refused word skips the whole line, so the Space before it is never played and help
        // still shows.
        Assert.Equal("Jump names no key: line skipped", Program.Play("Space Jump"));
        Assert.Equal("mouse=1 names no key: line skipped", Program.Play("Space mouse=1"));
        Assert.Contains("time 0.00 fuel 100 lives 3 help on", Program.Play("1"));
    }
}
