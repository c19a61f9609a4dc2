/*
 * While playing, drops a batch of randomly chosen piece prefabs every SpawnTime seconds. The
 * pieces spread across the camera's visible width and are placed relative to the camera's current
 * height. Nothing spawns until Play is called, and Stop halts it again.
 */
using UnityEngine;

public class DropPieces : MonoBehaviour {

    public int PiecesOneTime = 8;
    public float SpawnTime = 0.75f;

    public GameObject[] PieceList;
    public float z_offset;
    
    private float Distance;
    private float BeginTime;
    private bool bPlay;

	// Use this for initialization
	void Start () {
        // Half the visible width of an orthographic camera: with size 5 and aspect 1.6 this is 8,
        // so pieces land between x -8 and 8.
        Distance = Camera.main.orthographicSize * Camera.main.aspect;
        BeginTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
        if (bPlay == false)
        {
            return;
        }

        if (PieceList.Length <= 0)
        {
            return;
        }

        float CameraCenterY = Camera.main.transform.position.y;

        if (Time.time - BeginTime > SpawnTime)
        {
            for (int i = 0; i < PiecesOneTime; ++i)
            {
                int idx = Random.Range(0, PieceList.Length);

                GameObject obj = Object.Instantiate(PieceList[idx]);
                
                float offset_x = Random.Range(-Distance, Distance);

                float offset_y = Random.Range(-1.5f, 1.5f);

                // The prefab's own y and z act as offsets. The y is added to the camera centre
                // plus up to 1.5 of jitter either way, and z_offset shifts the depth.
                obj.transform.position = new Vector3(
                    offset_x,
                    CameraCenterY + obj.transform.position.y + offset_y,
                    obj.transform.position.z + z_offset);
            }

            // The timer restarts only after a batch, so if Play comes more than SpawnTime after
            // Start, the first batch drops on the next frame.
            BeginTime = Time.time;
        }
	}

    public void Play()
    {
        bPlay = true;
    }

    public void Stop()
    {
        bPlay = false;
    }
}
