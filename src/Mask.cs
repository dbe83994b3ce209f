using UnityEngine;

/// <summary>
/// A mask: worn by a dancer, chosen in the shop, shown on the end screen. moc (1..7) is how hard a
/// mask plays, startingLevelIndex the world a single round with it starts in, price the coins
/// (collected guests) that unlock it. A mask that falls moves like any spawned object.
/// </summary>
public class Mask : SpawnedObject
{
    public int maskId;
    public int moc = 1;
    public int startingLevelIndex;
    public string maskName = "NORMAL MASK";
    public int price;
    public Transform refPoint;
    public float fallDistance = 3f;
    public float fallSpeed = 6f;

    protected Environment environment;
    protected bool falling;
    protected bool notifyDrop;
    protected bool scaling;
    protected Vector3 destScale;

    public void setId(int id)
    {
        maskId = id;
    }

    public void init(Environment env)
    {
        environment = env;
    }

    /// <summary>
    /// Offset from the mask's pivot to the point that sits on the wearer's face.
    /// </summary>
    public Vector3 getRefDelta()
    {
        return refPoint != null ? refPoint.position - transform.position : Vector3.zero;
    }

    /// <summary>
    /// Drops the mask; a non-null parent takes it over, a layer of 0 or more is set on it, and
    /// with notify the environment hears it land.
    /// </summary>
    public void fallDown(Transform parent, bool notify, int layer)
    {
        if (parent != null)
            transform.parent = parent;
        if (layer >= 0)
            EnvironmentFactory.SetLayer(gameObject, layer);

        setMoveSpeed(fallSpeed);
        setGoTo(transform.position, transform.position + Vector3.down * fallDistance, false);
        falling = true;
        notifyDrop = notify;
    }

    public void scaleUp(float factor)
    {
        destScale = transform.localScale * factor;
        scaling = true;
    }

    public void hide()
    {
        destScale = Vector3.zero;
        scaling = true;
        Destroy(gameObject, 0.5f);
    }

    void Update()
    {
        handleMoving();
        if (falling && !moving)
        {
            falling = false;
            if (notifyDrop && environment != null)
                environment.handleMaskDropped();
        }
        if (scaling)
            transform.localScale = Vector3.Lerp(transform.localScale, destScale, Time.deltaTime * 5f);
    }
}
