/*
 * Base class for timed spawners: it calls the virtual Spawn every CurSpawnTime seconds while the
 * Scene is running. Subclasses override Spawn and may change CurSpawnTime. Time spent paused is
 * added to BeginTime on resume so the interval excludes it, and level complete or game over stops
 * spawning.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public float SpawnTime = 4.0f;

    protected float CurSpawnTime;
    protected float BeginTime;
    protected float OriBeginTime;
    protected int TimeStage;
    protected float WaitingTime;

    protected Scene Scene;
    
    // Use this for initialization
    public virtual void Start()
    {
        // Needs a GameObject named Scene with a Scene component, so overrides of Start must call
        // base.Start.
        Scene = GameObject.Find("Scene").GetComponent<Scene>();

        BeginTime = Time.time;
        OriBeginTime = Time.time;

        CurSpawnTime = SpawnTime;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (Scene.bLevelComplete == true)
        {
            return;
        }

        if (Scene.bGameOver == true)
        {
            return;
        }

        if (Scene.bPause == true)
        {
            WaitingTime += Time.deltaTime;
            return;
        }
        else
        {
            if (WaitingTime > 0.0f)
            {
                // For example, 1 s into a 4 s interval, a 2 s pause moves BeginTime 2 s later, so
                // Spawn fires 3 s after resuming.
                BeginTime += WaitingTime;
            }

            WaitingTime = 0.0f;
        }

        if (Time.time - BeginTime > CurSpawnTime)
        {
            BeginTime = Time.time;
            Spawn();
        }
    }

    public virtual void Spawn()
    { }
}
