using UnityEngine;

/// <summary>
/// Direction arrow: faces the current delivery point; updateTarget moves on to the next one.
/// </summary>
public class ArrowLookAt : MonoBehaviour
{
    public Transform[] targets;
    int current;

    void Update()
    {
        transform.LookAt(targets[current]);
    }

    public void updateTarget()
    {
        current++;
    }
}
