using UnityEngine;

/// <summary>
/// Scenery that wanders across the world between the two spawn points, back and forth.
/// </summary>
public class WorldMovingObject : MonoBehaviour
{
    public float speed = 1f;

    protected Transform leftPoint;
    protected Transform rightPoint;
    protected int direction = 1;

    public void init(Transform left, Transform right)
    {
        leftPoint = left;
        rightPoint = right;
    }

    void Update()
    {
        if (leftPoint == null || rightPoint == null)
            return;

        Vector3 pos = transform.position;
        pos.x += direction * speed * Time.deltaTime;
        if (pos.x > rightPoint.position.x)
            direction = -1;
        else if (pos.x < leftPoint.position.x)
            direction = 1;
        transform.position = pos;
    }
}
