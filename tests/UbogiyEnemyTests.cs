using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Each test plays a scene through the stand-in's player loop, as the example does. The scene is
// shared, so the tests stay in this one class, which xunit runs one test at a time.
public class UbogiyEnemyTests
{
    // A player tagged "Player" at (playerX, 0, 0), not assigned, and an enemy at the origin.
    static UbogiyEnemy Enemy(float playerX)
    {
        Engine.Clear();
        new GameObject("Player") { tag = "Player" }.transform.position = new Vector3(playerX, 0f, 0f);
        return new GameObject("Enemy").AddComponent<UbogiyEnemy>();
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
        enemy.stumbleChance = 0f;
        List<Vector3> path = Play(enemy, 0.5f);
        Assert.Same(GameObject.FindGameObjectWithTag("Player").transform, enemy.player);
        Assert.NotNull(enemy.GetComponent<Rigidbody>());
        Assert.NotEqual(Vector3.zero, path[^1]);

        Engine.Clear();
        UbogiyEnemy alone = new GameObject("Enemy").AddComponent<UbogiyEnemy>();
        Assert.All(Play(alone, 0.5f), p => Assert.Equal(Vector3.zero, p));
    }
}
