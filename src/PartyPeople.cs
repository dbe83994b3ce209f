using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dancing chain of an environment: the player's dancer in the middle and the guests linked on
/// either side, in order from left to right. The chain walks the way it leans; its party factor is
/// how strongly it pulls to one side.
/// </summary>
public class PartyPeople : MonoBehaviour
{
    public Transform leftSpawnPoint;
    public Transform rightSpawnPoint;

    /// <summary>
    /// How much a dancer's lever arm (places from the player) and the chain's own lean add to the
    /// pull, and how much the dance sway does.
    /// </summary>
    public float armWeight = 1f;
    public float leanWeight = 5f;
    public float swayWeight = 1f;

    protected List<Person> connected = new List<Person>();
    protected List<Person> temp = new List<Person>();
    protected Person player;
    protected float moveSpeed;
    protected float lastBend;
    protected int maxPeople;
    protected bool started;
    protected bool collisionEnabled = true;

    public bool IsCollisionEnabled
    {
        get { return collisionEnabled; }
    }

    public void init(Person playerPrefab, Environment env, int maskId, float speed)
    {
        moveSpeed = speed;
        connected.Clear();
        temp.Clear();
        started = false;
        lastBend = 0f;

        player = Instantiate(playerPrefab);
        player.transform.parent = transform;
        player.transform.localPosition = Vector3.zero;
        player.maskId = maskId;
        player.initPlayer(env, maskId);
        player.initFromMask(GameEngine.Instance.getCurrentMaskPrefab(maskId));
        player.wearMask();
        connected.Add(player);
        maxPeople = 1;
    }

    public List<Person> getConnectedPeople()
    {
        return connected;
    }

    public List<Person> getTempPeople()
    {
        return temp;
    }

    public void addTempPerson(Person p)
    {
        temp.Add(p);
        if (!collisionEnabled)
            p.DisableColliders();
    }

    public void add(Person p, bool isLeft)
    {
        temp.Remove(p);
        p.transform.parent = transform;
        if (isLeft)
            connected.Insert(0, p);
        else
            connected.Add(p);
        maxPeople = Mathf.Max(maxPeople, connected.Count);
        if (started)
            p.startDance();
    }

    public Person getDest(bool left)
    {
        return left ? connected[0] : connected[connected.Count - 1];
    }

    public Person GetPlayer()
    {
        return player;
    }

    public int getPeopleNumber()
    {
        return connected.Count;
    }

    public int getMaxPeopleNumber()
    {
        return maxPeople;
    }

    /// <summary>
    /// Each dancer pulls by its bend factor: by its place from the player (left negative), by the
    /// lean the chain already has, and a little with the dance's sway, so even a lone dancer
    /// drifts and a lean left alone grows.
    /// </summary>
    public float getCurrentBendFactor()
    {
        int playerIndex = connected.IndexOf(player);
        float sway = Mathf.Sin(2f * Mathf.PI * getAnimFactor()) * swayWeight;
        float factor = 0f;
        for (int i = 0; i < connected.Count; i++)
        {
            factor += connected[i].getBendFactor() * ((i - playerIndex) * armWeight + lastBend * leanWeight + sway);
        }
        return factor;
    }

    /// <summary>
    /// Leans every dancer and walks the chain that way, faster the more it leans.
    /// </summary>
    public void handleBend(float fact)
    {
        lastBend = fact;
        transform.position += Vector3.right * (fact * moveSpeed * Time.deltaTime);
        handleOnlyBend(fact);
    }

    public void handleOnlyBend(float fact)
    {
        foreach (Person p in connected)
            p.handleBend(fact);
    }

    /// <summary>
    /// For a chain driven by another player's updates: the lean only, the place comes with them.
    /// </summary>
    public void HandleBendLerp(float fact)
    {
        lastBend = fact;
        handleOnlyBend(fact);
    }

    public float getMoveSpeed()
    {
        return moveSpeed;
    }

    /// <summary>
    /// The dance starts with the player's first steer.
    /// </summary>
    public void start()
    {
        if (started)
            return;
        started = true;
        foreach (Person p in connected)
            p.startDance();
    }

    public void StopAnimations()
    {
        foreach (Person p in connected)
            p.playAnims(false, false);
    }

    public void handleDied(bool left)
    {
        foreach (Person p in connected)
            p.handleDied(left);
        foreach (Person p in temp)
            p.handleDied(left);
        temp.Clear();
    }

    /// <summary>
    /// count dancers leave through the doors, those on the doors' side first; the player stays.
    /// </summary>
    public void clearPeople(Transform parent, Transform doors, int count)
    {
        bool doorsLeft = doors.position.x < player.transform.position.x;
        for (int i = 0; i < count && connected.Count > 1; i++)
        {
            Person p = TakeFromEnd(doorsLeft) ?? TakeFromEnd(!doorsLeft);
            p.transform.parent = parent;
            p.clear(doors);
        }
    }

    /// <summary>
    /// count dancers leave the chain from both ends in turn and walk off to either side.
    /// </summary>
    public void removePeople(Vector3 leftPos, Vector3 rightPos, int count, Transform parent)
    {
        bool left = true;
        for (int i = 0; i < count && connected.Count > 1; i++)
        {
            Person p = TakeFromEnd(left) ?? TakeFromEnd(!left);
            bool fromLeft = p.transform.position.x < player.transform.position.x;
            p.transform.parent = parent;
            p.setGoTo(p.transform.position, fromLeft ? leftPos : rightPos, null);
            p.clear(null);
            Destroy(p.gameObject, 3f);
            left = !left;
        }
    }

    protected Person TakeFromEnd(bool left)
    {
        Person p = getDest(left);
        if (p == player)
            return null;
        connected.Remove(p);
        return p;
    }

    /// <summary>
    /// Closes the chain up again: each dancer's hand meets its neighbour's, outward from the player.
    /// </summary>
    public void updateToStick()
    {
        int playerIndex = connected.IndexOf(player);
        for (int i = playerIndex - 1; i >= 0; i--)
        {
            Person p = connected[i];
            p.transform.position = connected[i + 1].leftHand.position - (p.rightHand.position - p.transform.position);
        }
        for (int i = playerIndex + 1; i < connected.Count; i++)
        {
            Person p = connected[i];
            p.transform.position = connected[i - 1].rightHand.position + (p.transform.position - p.leftHand.position);
        }
    }

    public void changeColor(Color cl)
    {
        foreach (Person p in connected)
            p.setColor(cl);
        foreach (Person p in temp)
            p.setColor(cl);
    }

    public float getAnimFactor()
    {
        return player.getAnimFactor();
    }

    public void DisableColliders()
    {
        collisionEnabled = false;
        foreach (Person p in connected)
            p.DisableColliders();
        foreach (Person p in temp)
            p.DisableColliders();
    }

    public void EnableColliders()
    {
        collisionEnabled = true;
        foreach (Person p in connected)
            p.EnableColliders();
        foreach (Person p in temp)
            p.EnableColliders();
    }

    /// <summary>
    /// The place of a chain driven by another player's updates, along the environment.
    /// </summary>
    public void UpdatePosition(float posX)
    {
        transform.localPosition = new Vector3(posX, transform.localPosition.y, transform.localPosition.z);
    }

    public void UpdateMoveSpeed(float speed)
    {
        moveSpeed = speed;
    }

    /// <summary>
    /// Another player's guest on that side linked: the one walking in there links here too.
    /// </summary>
    public void HandleFakeStick(bool isLeft)
    {
        Person p = temp.Find(t => t.isLeft() == isLeft);
        if (p != null)
            p.handleSticked(true);
    }
}
