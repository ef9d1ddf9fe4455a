using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays a scene through the stand-in's player loop, as the example does. The scene is
// shared, so the tests stay in this one class, which xunit runs one test at a time.
public class UbogiyEnemyTests
{
    // A player tagged "Player" at (playerX, 0, 0), not assigned, and an enemy at the origin with
    // its chances set as in the Inspector: 0 is never, 1000 is every time.
    static UbogiyEnemy Enemy(float playerX, float stumble = 0f, float jump = 0f, float superJump = 0f)
    {
        Engine.Clear();
        new GameObject("Player") { tag = "Player" }.transform.position = new Vector3(playerX, 0f, 0f);
        UbogiyEnemy enemy = new GameObject("Enemy").AddComponent<UbogiyEnemy>();
        enemy.stumbleChance = stumble;
        enemy.jumpChance = jump;
        enemy.superJumpChance = superJump;
        return enemy;
    }

    // The enemy's position after each frame, at 60 frames a second.
    static List<Vector3> Play(UbogiyEnemy enemy, float seconds)
    {
        List<Vector3> path = new List<Vector3>();
        for (int frame = 0; frame < seconds * 60f - 0.5f; frame++)
        {
            Engine.Frame(1f / 60f);
            path.Add(enemy.transform.position);
        }
        return path;
    }

    [Fact]
    public void StartUpFindsTheTaggedPlayerAddsARigidbodyAndMoves()
    {
        UbogiyEnemy enemy = Enemy(10f);
        List<Vector3> path = Play(enemy, 0.5f);
        Assert.Same(GameObject.FindGameObjectWithTag("Player").transform, enemy.player);
        Assert.NotNull(enemy.GetComponent<Rigidbody>());
        Assert.NotEqual(Vector3.zero, path[^1]);

        Engine.Clear();
        UbogiyEnemy alone = new GameObject("Enemy").AddComponent<UbogiyEnemy>();
        Assert.All(Play(alone, 0.5f), p => Assert.Equal(Vector3.zero, p));
    }

    [Fact]
    public void WandersAtMoveSpeedOnTheGround()
    {
        List<Vector3> path = Play(Enemy(100f), 1f);
        Assert.InRange(Vector3.Distance(Vector3.zero, path[^1]), 1.4f, 1.6f);
        Assert.All(path, p => Assert.Equal(0f, p.y));
    }

    [Fact]
    public void ChasesFasterAndClosesIn()
    {
        // From 3 units the enemy can neither pass the player nor leave chaseDistance in 1.5 s,
        // whatever its first heading, and by the last 0.5 s it has turned toward the player.
        Vector3 player = new Vector3(3f, 0f, 0f);
        List<Vector3> path = Play(Enemy(player.x), 1.5f);
        float walked = path.Zip(path.Skip(1), Vector3.Distance).Sum();
        Assert.InRange(walked, 1.8f * 1.5f - 0.1f, 1.8f * 1.5f + 0.1f);
        Assert.True(Vector3.Distance(path[^31], player) - Vector3.Distance(path[^1], player) > 0.2f);
    }

    [Fact]
    public void StumblingStandsStill()
    {
        Assert.All(Play(Enemy(100f, stumble: 1000f), 0.5f), p => Assert.Equal(Vector3.zero, p));
    }

    [Fact]
    public void JumpLeavesTheGroundAndMaxJumpTimeCutsTheRise()
    {
        UbogiyEnemy enemy = Enemy(100f, jump: 1000f);
        enemy.jumpForce = 20f;
        enemy.jumpForceRandomness = 0f;
        enemy.jumpDirectionRandomness = 0f;
        enemy.maxJumpTime = 0.25f;
        List<Vector3> path = Play(enemy, 2f);
        // Uncut, a 20 m/s jump would rise 20 * 20 / (2 * 9.81) = 20.4.
        Assert.InRange(path.Max(p => p.y), 1f, 10f);
        Assert.Contains(path.SkipWhile(p => p.y == 0f), p => p.y == 0f);
    }

    [Fact]
    public void SuperJumpCrouchesThenLandsBeyondANearPlayerOnly()
    {
        List<Vector3> path = Play(Enemy(3f, superJump: 1000f), 2.5f);
        // 28 frames are 0.47 s of the 0.5 s crouch.
        Assert.All(path.Take(28), p => Assert.Equal(Vector3.zero, p));
        Vector3 landing = path.SkipWhile(p => p.y == 0f).SkipWhile(p => p.y > 0f).First();
        Assert.True(landing.x > 3f);

        Assert.All(Play(Enemy(100f, superJump: 1000f), 1f), p => Assert.Equal(0f, p.y));
    }

    [Fact]
    public void BouncesOffAnObstacleAhead()
    {
        UbogiyEnemy enemy = Enemy(100f);
        Vector3 heading = Play(enemy, 0.5f)[^1];
        Collision obstacle = new Collision { contacts = new[] { new ContactPoint { normal = heading.normalized * -1f } } };
        enemy.gameObject.SendMessage("OnCollisionEnter", obstacle);
        Assert.True(Vector3.Dot(Play(enemy, 0.5f)[^1] - heading, heading) < 0f);
    }
}
