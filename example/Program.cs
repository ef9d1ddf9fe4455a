// Does the Unity editor's part: a player tagged "Player" at (3, 0, 0) and an enemy with
// UbogiyEnemy, the player not assigned and no Rigidbody added, played at 60 frames a second
// for 10 seconds.
using UnityEngine;

GameObject player = new GameObject("Player") { tag = "Player" };
player.transform.position = new Vector3(3f, 0f, 0f);
GameObject enemy = new GameObject("Enemy");
enemy.AddComponent<UbogiyEnemy>();

for (int frame = 1; frame <= 600; frame++)
{
    Engine.Frame(1f / 60f);
    if (frame % 30 == 0)
    {
        Vector3 position = enemy.transform.position;
        System.Console.WriteLine($"t = {frame / 60f,4:F1} s   enemy at {position}   distance to player {Vector3.Distance(position, player.transform.position):F2}");
    }
}
