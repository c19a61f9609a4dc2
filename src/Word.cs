using UnityEngine;
using UnityEngine.UI;

public class Word : MonoBehaviour
{
    /// <summary>
    /// Public so the Inspector and other scripts can set it directly.
    /// </summary>
    public string text;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
