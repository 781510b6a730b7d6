/*
 * Sets the target frame rate to 60 once, when its Start runs.
 */
using UnityEngine;

public class MonoManager : MonoBehaviour
{

    private void Start()
    {
        Application.targetFrameRate = 60;
    }
}
