/*
 * Controls one walking figure in a chain of people who hold hands. It moves by lerping from a
 * start point to a destination, and when its hand reaches a neighbour's hand it snaps into place,
 * puts on its mask and tells the environment. Dying has two paths: a person still walking in
 * breaks its ropes and walks off screen, and a person already joined falls over, drops its mask
 * and turns into a ragdoll. Update runs handleMove and then handleGoTo each frame. init or
 * initPlayer must supply the environment before any path that uses it.
 */
using UnityEngine;

public class Person : SpawnedObject
{
    protected float maxBend = 20f;
    public Transform rotatingModel;
    public float bendFactor = 0.1f;
    public Transform leftHand;
    public Transform rightHand;
    protected Environment environment;
    /// <summary>
    /// Hand gap on the x axis below which a walking person counts as having reached its partner.
    /// </summary>
    protected float stickDelta = 0.01f;
    protected float dieTime = 1f;
    protected bool died;
    protected Quaternion startRotation;
    protected Quaternion destRotation;
    public Animation[] animations;
    /// <summary>
    /// Paired by index with the animations array, so that array may hold at most two entries.
    /// </summary>
    protected string[] statesStep = { "Tlow", "Legs" };
    protected string[] statesIdle = { "Tlow", "LegsIdle" };
    public Transform rotateMask;
    /// <summary>
    /// Starts true, so a person that has not been sent walking counts as already joined.
    /// </summary>
    protected bool sticked = true;
    protected bool canBeSticked = true;
    protected bool maskWore;
    protected Person tostick;
    protected Quaternion destMaskRot = Quaternion.identity;
    protected float rotateSpeed = 5f;
    public Ability specialAbility;
    public int coinsValue = 1;
    public bool onlyForLevelIndex = true;
    protected OnMoveEnded moveEndHandler;
    public int levelIndex;
    public string maskName = "NORMAL MASK";
    public int maskId;
    protected Arrow currentArrow;
    protected float arrowDistance = 0.7f;
    protected Quaternion maskRotation = Quaternion.Euler(90, 0, 0);
    public PackedSprite[] sprites;
    protected Mask wornMask;

    public Environment Environment
    {
        get { return environment; }
    }

    private bool isCollisionEnabled = true;

    protected Transform destTr;
    public Transform DestinationTransform
    {
        get { return destTr; }
    }

    protected Transform hands;

    protected float handZmin = 0.1f;
    protected float handZMax = 0.4f;
    protected float animMoveSpeedFactor = 2;
    protected Sznurek leftSznurek;
    protected Sznurek rightSznurek;
    protected int sznurekElems = 90;
    protected Color lastColor = Color.white;
    public BoxCollider boxCollider;

    public Mask getMaskObject()
    {
        GameObject newMaskObj = (GameObject)Instantiate(rotateMask.GetChild(0).gameObject, Vector3.zero, Quaternion.identity);
        Mask res = newMaskObj.AddComponent<Mask>();
        res.setId(maskId);
        // Layer 5 is Unity's built-in UI layer.
        res.gameObject.layer = 5;
        return res;
    }

    public void placeSznurki()
    {
        GameObject prefab = GameEngine.Instance.sznurekPrefab;
        leftSznurek = placeSznurek(leftHand, prefab);
        rightSznurek = placeSznurek(rightHand, prefab);
    }

    protected Sznurek placeSznurek(Transform hand, GameObject prefab)
    {
        GameObject obj = (GameObject)Instantiate(prefab);

        Sznurek sz = obj.GetComponent<Sznurek>();

        sz.initSznurek(sznurekElems, hand, this);

        //ustawienie na ganaku - różnica miedzy beginem a hadem
        Vector3 delta = sz.transform.position - sz.getLastElemEnd().position;
        // The root is shifted by the gap between it and the rope's last element, which puts that
        // end at the hand, moved 0.1 forward in z.
        Vector3 pos = hand.position + delta + new Vector3(0f, 0f, 0.1f);
        sz.transform.position = pos;
        sz.transform.parent = transform;
        // Uses the colour cached by setColor, so ropes created after a colour change still match
        // the sprites.
        sz.SetColor(lastColor);

        return sz;
    }

    public void initFromMask(Mask mask)
    {
        GameObject maskGO = (GameObject)Instantiate(mask.gameObject);
        EnvironmentFactory.SetLayer(maskGO, 10);
        mask = maskGO.GetComponent<Mask>();

        Vector3 pos = rotateMask.position;

        // Moves the clone back by the mask's reference offset, so its reference point, not its
        // pivot, lands on rotateMask.
        Vector3 delta = mask.getRefDelta();

        pos -= delta;
        maskGO.transform.position = pos;
        // The old mask is destroyed and the clone becomes the only mask under rotateMask.
        Destroy(rotateMask.GetChild(0).gameObject);
        maskGO.transform.parent = rotateMask;

        rotateMask.transform.rotation = maskRotation;
    }

    public void clearMask()
    {
        Destroy(rotateMask.gameObject, 0.4f);
    }

    public void setColor(Color cl)
    {
        for (int i = 0; i < sprites.Length; i++)
            sprites[i].SetColor(cl);

        lastColor = cl;
        if (leftSznurek != null)
            leftSznurek.SetColor(cl);
        if (rightSznurek != null)
            rightSznurek.SetColor(cl);
    }

    public bool isProperForLevel(int levIndex)
    {
        // For example, with levelIndex 3 the person fits only level 3 when onlyForLevelIndex is
        // set, and levels 3 and above when it is not.
        return (onlyForLevelIndex && levIndex == levelIndex) || (!onlyForLevelIndex && levIndex >= levelIndex);
    }

    public void init(Environment env, int peopleNum, bool lft, bool badis = false)
    {
        environment = env;
        left = lft;

        rotateMask.rotation = maskRotation;
        // Adds a random share of the base bend factor, so people sway by different amounts.
        bendFactor += (float)(environment.Randomizer.NextDouble()) * bendFactor;

        hands = leftHand.parent;
    }

    protected void handleGoTo()
    {
        if (destTr != null)
        {
            // Covers a fixed fraction (4 × deltaTime) of the remaining distance each frame, so the
            // person slows as it nears destTr.
            transform.position = Vector3.Lerp(transform.position, destTr.position, Time.deltaTime * 4f);
        }
    }

    public bool isLeft()
    {
        return left;
    }

    public void initPlayer(Environment env, int maskId)
    {
        environment = env;

        sticked = true;

        rotateMask.rotation = maskRotation;
    }

    public void setMoveEndHandler(OnMoveEnded had)
    {
        moveEndHandler = had;
    }

    private void OnTriggerEnter(Collider collid)
    {
        if (isCollisionEnabled && collid.gameObject.layer == GameEngine.krzesloLayer)
        {
            Debug.Log("Handle krzeslo hitted! " + Time.time);
            if (isSticked() && !died && environment.isPlaying())
            {
                float posx = collid.transform.position.x;
                // Passes whether the hit object lies to the right of this person.
                environment.handleEnd((posx > transform.position.x));
            }
        }
    }

    public void wearMask()
    {
        rotateMask.gameObject.SetActive(true);
        maskWore = true;
    }

    public void showArrow(Arrow a)
    {
        currentArrow = a;
        if (specialAbility != Ability.NORMAL)
            currentArrow.setSpecial();

        a.transform.parent = transform;
        // Sets the arrow arrowDistance above the mask, and track keeps that offset.
        a.transform.position = rotateMask.position + Vector3.up * arrowDistance;
        a.track(rotateMask, Vector3.up * arrowDistance);
    }

    public void setToStick(Person p)
    {
        tostick = p;
    }

    public void setGoTo(Vector3 start, Vector3 dPos, Person p)
    {
        setToStick(p);
        transform.position = start;
        startPos = start;
        destPosition = dPos;
        moving = true;
        // A person coming from the left walks right, and one from the right walks left.
        moveDel = left ? Vector3.right : Vector3.left;
        sticked = false;
        moveTime = 0;

        float dist = Vector3.Distance(start, dPos);
        // currentMoveSpeed is the fraction of the path covered per second. For example, 6 units at
        // moveSpeed 3 take 2 s, giving 0.5, so moveTime reaches 1 after 2 s. A zero distance uses
        // 1, so the move lasts 1 s.
        float timee = dist / moveSpeed;

        if (timee != 0)
            currentMoveSpeed = 1f / timee;
        else
            currentMoveSpeed = 1f;
        playAnims(true, true);

        sticked = false;

        canBeSticked = true;

        // Animation playback follows walking speed: normalizedSpeed becomes 0.5 + 2 ×
        // currentMoveSpeed.
        updateAnimSpeed(currentMoveSpeed * animMoveSpeedFactor);
    }

    public void clear(Transform dest)
    {
        sticked = false;
        canBeSticked = false;
        // Takes the person out of the chain; handleGoTo then eases it toward dest.
        destTr = dest;
    }

    public void handleDied(bool leftFall)
    {
        if (currentArrow != null && currentArrow.isVisible())
        {
            currentArrow.hide();
            currentArrow = null;
        }

        // A person still walking in when death comes is not marked died, so isAlive stays true
        // while it walks 30 units back out at speed 10, which takes 3 s.
        if (!sticked) //jak uciekajacy to dalej machasz i sie oddalam az nie widac
        {
            breakSznurki();
            moving = true;
            moveDel = left ? Vector3.left : Vector3.right;
            startPos = transform.position;
            destPosition = startPos + (moveDel * 30f);
            moveTime = 0f;

            float dist = Vector3.Distance(startPos, destPosition);
            moveSpeed = 10f;
            float timee = dist / moveSpeed;
            if (timee != 0)
                currentMoveSpeed = 1f / timee;
            else
                currentMoveSpeed = 1f;
            playAnims(true, true);
            updateAnimSpeed(currentMoveSpeed * animMoveSpeedFactor);
        }
        else
        {
            died = true;
            startRotation = transform.rotation;
            // A person already joined tips 90 degrees to the side it falls toward.
            float rotZ = leftFall ? 90f : -90f;
            destRotation = Quaternion.Euler(0f, 0f, rotZ);
            dieTime = 0f;
            moving = false;
            playAnims(false, false);
            fallMask();
            createRagdoll();
        }
    }

    public bool isAlive()
    {
        return !died;
    }

    public void fallMask()
    {
        // The mask can drop only once, because maskWore is cleared right away.
        if (!maskWore || rotateMask == null)
            return;

        maskWore = false;

        wornMask = rotateMask.gameObject.AddComponent<Mask>();
        wornMask.init(environment);
        wornMask.fallDown(transform.parent.parent, true, -1);
    }

    protected void createRagdoll()
    {
        PackedSprite[] childs = transform.GetComponentsInChildren<PackedSprite>();
        for (int i = 0; i < childs.Length; i++)
        {
            // Adding a Rigidbody to every sprite child hands those pieces to physics so the body
            // falls apart.
            childs[i].gameObject.AddComponent<Rigidbody>();
        }
    }

    public void startDance()
    {
        playAnims(true, true);
        wearMask();
    }

    public void playAnims(bool flag, bool walk)
    {
        for (int i = 0; i < animations.Length; i++)
        {
            if (!flag)
                animations[i].Stop();
            else
            {
                if (walk)
                    animations[i].CrossFade(statesStep[i]);
                else
                {
                    // Resets both states to their start before crossfading to idle. The idle speed
                    // set below gives 0.5 + 0.5 = 1.
                    setAnimFactor(0f);
                    animations[i].CrossFade(statesIdle[i]);
                }
            }
        }

        if (flag && !walk)
            updateAnimSpeed(0.5f);
    }

    public bool isMoving()
    {
        return moving;
    }

    public bool isSticked()
    {
        return sticked;
    }

    public bool canBeStickedTo()
    {
        // Another person can join this one while it still accepts joining or once it is already
        // joined.
        return canBeSticked || isSticked();
    }

    protected void handleMove()
    {
        if (died)
        {
            if (dieTime < 1f)
            {
                // The fall takes about a third of a second, since dieTime grows by 3 × deltaTime
                // until it reaches 1.
                dieTime += Time.deltaTime * 3f;
                transform.rotation = Quaternion.Slerp(startRotation, destRotation, dieTime);
                rotatingModel.localRotation = Quaternion.Slerp(rotatingModel.localRotation, Quaternion.identity, Time.deltaTime * 5);
            }
        }
        else if (moving && moveTime < 1f)
        {

            moveTime += Time.deltaTime * currentMoveSpeed;
            transform.position = Vector3.Lerp(startPos, destPosition, moveTime);
            // At the end of a move the arrow is hidden after a delay, the person goes idle and the
            // move-end callback runs.
            if (moveTime >= 1f)
            {
                if (currentArrow != null && currentArrow.isVisible())
                    currentArrow.hideScheduled(1);

                moving = false;
                playAnims(true, false);
                if (moveEndHandler != null)
                {
                    moveEndHandler(this);
                }
            }
        }

        // Only a person that is walking in, alive and not yet joined checks whether its hand has
        // reached its partner's.
        if (!sticked && !died && canBeSticked && isCollisionEnabled)
        {
            if (left)
            {
                if (tostick != null && tostick.canBeStickedTo())
                {
                    // A person coming from the left walks right, so it joins once its right hand
                    // is within stickDelta of, or past, the partner's left hand.
                    if ((tostick.leftHand.position.x - rightHand.position.x) < stickDelta)
                    {
                        handleSticked(false);
                    }
                }
            }
            else
            {
                if (tostick != null && tostick.canBeStickedTo())
                {
                    // Mirror case: the left hand of a person coming from the right meets the
                    // partner's right hand.
                    if ((leftHand.position.x - tostick.rightHand.position.x) < stickDelta)
                    {
                        handleSticked(false);
                    }
                }
            }
        }

        if (maskWore && !died)
        {
            // Eases the worn mask toward destMaskRot at rotateSpeed.
            rotateMask.localRotation = Quaternion.Slerp(rotateMask.localRotation, destMaskRot, Time.deltaTime * rotateSpeed);
        }
    }

    public float getAnimFactor()
    {
        return animations[0][statesStep[0]].normalizedTime;
    }

    public void setAnimFactor(float f)
    {
        for (int i = 0; i < animations.Length; i++)
        {
            animations[i][statesStep[i]].normalizedTime = f;
            animations[i][statesIdle[i]].normalizedTime = f;
        }
    }

    public void handleSticked(bool isFake)
    {
        canBeSticked = false;
        if (currentArrow != null)
        {
            currentArrow.hide();
            currentArrow = null;
        }

        sticked = true;
        moving = false;
        if (left)
            transform.position = tostick.leftHand.position - (rightHand.position - transform.position);
        else
            transform.position = tostick.rightHand.position + (transform.position - leftHand.position);
        playAnims(true, true);
        wearMask();
        environment.handleSticked(this, left, isFake);
        // The ropes are broken only after the environment has been told about the join.
        breakSznurki();
    }

    protected void breakSznurki()
    {
        if (leftSznurek != null)
        {
            leftSznurek.breakSznurek();
            leftSznurek = null;
        }

        if (rightSznurek != null)
        {
            rightSznurek.breakSznurek();
            rightSznurek = null;
        }

    }

    public void handleBend(float fact)
    {
        // For example, fact 0.5 tilts the model by -10 degrees and moves the hands to z = 0.25.
        // Mathf.Lerp clamps the blend at fact values of 1 or more.
        rotatingModel.rotation = Quaternion.Euler(0, 0, -fact * maxBend);
        hands.transform.localPosition = new Vector3(hands.transform.localPosition.x, hands.transform.localPosition.y, Mathf.Lerp(handZmin, handZMax, Mathf.Abs(fact)));
    }

    public void updateAnimSpeed(float fact)
    {
        for (int i = 0; i < animations.Length; i++)
        {
            // Both states get the same speed, so crossfading between them does not change the
            // tempo.
            animations[i][statesStep[i]].normalizedSpeed = 0.5f + fact;
            animations[i][statesIdle[i]].normalizedSpeed = 0.5f + fact;
        }
    }

    public float getBendFactor()
    {
        return bendFactor;
    }
    // Use this for initialization

    void Awake()
    {
        // Cached here as well as in init, so handleBend works even on a person that was never
        // passed through init.
        hands = leftHand.parent;
    }

    void Start()
    {
        // Hides the mask until wearMask turns it on, and starts idle unless a move has already
        // begun.
        if (!maskWore)
            rotateMask.gameObject.SetActive(false);
        if (!moving)
            playAnims(true, false);
    }

    // Update is called once per frame
    void Update()
    {
        handleMove();
        handleGoTo();
    }

    public void DisableColliders()
    {
        // This only sets a flag: it stops krzeslo hits and hand joining but leaves the Unity
        // colliders active.
        isCollisionEnabled = false;
    }

    public void EnableColliders()
    {
        isCollisionEnabled = true;
    }
}
