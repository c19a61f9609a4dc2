/*
 * Spawns bubble prefabs at a random horizontal offset around this spawner, reusing the base
 * Spawner's timers but with its own Update, which is driven only by the bPause flag. The spawner
 * starts paused. OneShot unpauses it, and when bOneShot is set it pauses again once OneShotTime
 * has passed.
 */
using UnityEngine;

public class BubbleSpawner : Spawner {

    public GameObject BubbleObj;

    public bool bPause = true;

    public float range = 1.0f;

    public bool bOneShot;
    public float OneShotTime = 1.5f;
    private float OneShotBeginTime;

    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    public override void Update () {
        if (bPause == true)
        {
            return;
        }

        if (Time.time - BeginTime > CurSpawnTime)
        {
            BeginTime = Time.time;
            Spawn();
        }

        // Spawns inside that window still follow CurSpawnTime, so a short OneShotTime may produce
        // no bubble at all.
        if (bOneShot == true && Time.time - OneShotBeginTime > OneShotTime)
        {
            bPause = true;
        }
    }

    public override void Spawn()
    {
        GameObject bubble = Object.Instantiate(BubbleObj);
        Vector3 pos = transform.position;
        // With range 1 and position x 3, the bubble's x is picked in [2, 4].
        pos.x = Random.Range(pos.x - range, pos.x + range);
        bubble.transform.position = pos;

        // Jitters each interval around SpawnTime: with 4 seconds, the next wait falls between 3
        // and 5 seconds.
        CurSpawnTime = Random.Range(SpawnTime * 0.75f, SpawnTime * 1.25f);
    }

    public void OneShot()
    {
        bPause = false;
        OneShotBeginTime = Time.time;
    }
}
