using UnityEngine;

/// <summary>
/// Turns around its z axis while rotating is set, rotateSpeed degrees a second (clockwise).
/// </summary>
public class RotationgObject : MonoBehaviour
{
    public float rotateSpeed = 90f;
    public bool rotating;

    protected float speedFactor = 1f;

    public void setInitSpeed(float factor)
    {
        speedFactor = factor;
    }

    void Update()
    {
        if (rotating)
            transform.Rotate(0f, 0f, -rotateSpeed * speedFactor * Time.deltaTime);
    }
}
