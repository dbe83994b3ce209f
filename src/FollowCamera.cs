using UnityEngine;

/// <summary>
/// A player's camera rig: it follows the player's dancer along the chain and can turn the view
/// upside down (the ROUND_CAMERA guest). While it turns, the tilt pushes the chain.
/// </summary>
public class FollowCamera : MonoBehaviour
{
    public Camera thisCamera;
    public float followSpeed = 3f;
    public float turnSpeed = 1440f;
    public float baseFieldOfView = 60f;
    public float referenceAspect = 16f / 9f;

    protected PlayerManager playerManager;
    protected bool following;
    protected float roll;
    protected float destRoll;

    void Awake()
    {
        playerManager = GetComponentInParent<PlayerManager>();
    }

    public void Enable()
    {
        following = true;
        roll = destRoll = 0f;
        transform.localRotation = Quaternion.identity;
        Person player = GetPlayer();
        if (player != null)
            transform.position = new Vector3(player.transform.position.x, transform.position.y, transform.position.z);
    }

    public void Disable()
    {
        following = false;
    }

    /// <summary>
    /// Keeps the view as wide as at 16:9, whatever the viewport's shape.
    /// </summary>
    public void SetCameraAspect()
    {
        thisCamera.fieldOfView = baseFieldOfView * Mathf.Clamp(referenceAspect / thisCamera.aspect, 0.5f, 2f);
    }

    public bool isUpside()
    {
        return destRoll != 0f;
    }

    public void TurnOver()
    {
        destRoll = destRoll == 0f ? 180f : 0f;
    }

    /// <summary>
    /// Degrees the view is still away from where it turns to; 0 at rest.
    /// </summary>
    public float getBendAngle()
    {
        return roll - destRoll;
    }

    protected Person GetPlayer()
    {
        Environment env = EnvironmentFactory.GetEnvironment(playerManager.playerID);
        return env == null ? null : env.getPlayer();
    }

    void LateUpdate()
    {
        if (!following)
            return;

        roll = Mathf.MoveTowards(roll, destRoll, turnSpeed * Time.deltaTime);
        transform.localRotation = Quaternion.Euler(0f, 0f, roll);

        Person player = GetPlayer();
        if (player != null)
        {
            Vector3 pos = transform.position;
            pos.x = Mathf.Lerp(pos.x, player.transform.position.x, Time.deltaTime * followSpeed);
            transform.position = pos;
        }
    }
}
