using UnityEngine;

/// <summary>
/// Carries no logic; every callback is empty.
/// </summary>
public class scr_MazeOrigin : MonoBehaviour
{
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {

    }
}
