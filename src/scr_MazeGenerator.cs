using UnityEngine;

/// <summary>
/// Carries no logic; every callback is empty.
/// </summary>
public class scr_MazeGenerator : MonoBehaviour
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
}
