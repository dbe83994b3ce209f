/*
 * Runs one player's side of a balance game. While the state is PLAYING, Update spawns people
 * toward the left and right edges of the party group. Each person who joins goes through
 * handleSticked, which raises the bend speed and, once the running stick count reaches the current
 * level's threshold, switches from spawning people to spawning doors. switchWorld then swaps in a
 * new World instance, advances the level and starts a colour fade. The shared currentBendFactor is
 * pushed by hold input (handleHold), by party lean or camera bend (handleEnv), or by remote
 * updates (OnUpdatePlayer), and reaching -1 or +1 ends the run. Initialize builds the first world
 * and resets spawn flags before StartPlaying enters PLAYING.
 */
using UnityEngine;
using SharpNeat.Utility;
using System.Collections.Generic;

public class Environment : MonoBehaviour
{
    /// <summary>
    /// Bend change per second that handleHold applies at full input; Initialize and handleSticked
    /// recompute it.
    /// </summary>
    protected float currentBendSpeed = 2;
    protected float baseBendSpeed = 2;

    /// <summary>
    /// Party tilt; a negative value leans left, and reaching -1 or +1 ends the run.
    /// </summary>
    protected float currentBendFactor = 0;

    protected EnvState envState;

    protected GameEngine gameEngine;
    protected float currentPartyFactor;
    public PartyPeople partyPeople;
    
    public PeopleGenerator peopleGenerator;

    /// <summary>
    /// Seconds that must pass after lastSpawnTime before the next person or door spawns.
    /// </summary>
    protected float currentSpawnTimeout = 1f;
    /// <summary>
    /// handleSticked can set this up to one second into the future, which lengthens the next wait.
    /// </summary>
    protected float lastSpawnTime;
    protected float minDist = 0.2f;
    protected float spawnMargin = 2;

    protected float playTime;

    /// <summary>
    /// spawnDoors is only acted on while canSpawn is false, because handleSpawnNext checks canSpawn
    /// first.
    /// </summary>
    protected bool spawnDoors;
    protected bool canSpawn = true;

    /// <summary>
    /// Cumulative across levels and never reset on a world switch; shouldSpawnPeople compares it
    /// with a threshold that grows with each level.
    /// </summary>
    protected int stickedNumber;
    protected int spawnedPeople;
    /// <summary>
    /// With a value of 5, every fifth spawned person is requested as special.
    /// </summary>
    protected int specialNumber = 5;

    protected float chairMargin = 3;
    /// <summary>
    /// Index 0 is the left side and 1 the right; a flag stays true while a person or door is
    /// travelling in on that side.
    /// </summary>
    protected bool[] spawnedOnSides = new bool[2];
    protected bool[] spawnedDoorsOnSides = new bool[2];

    /// <summary>
    /// Exponent applied to the people count in getCurrentStageStrength.
    /// </summary>
    protected float currentPow = 0.75f;

    /// <summary>
    /// Together with remDiff, getCurrentMaxRemove yields 3 + floor(random*3), so 3 to 5 people.
    /// </summary>
    protected int minToRem = 3;
    protected float remDiff = 3;

    protected float experience;

    public World currentWorld;
    protected PackedSprite[] backSprites;
    protected List<int> masksIds;
    protected int currentLevel;
    protected int prevLevel;

    protected Color minColor = Color.black;
    protected Color maxColor = Color.white;

    protected float prevCamZ;

    protected float lastStepTime;
    protected float stepVal = 1;

    public Color[] levelColors;

    protected List<int> destIds;
    public GameObject doorsPrefab;
    protected List<Doors> currentDoors;

    public World[] worldPrefabs;
    protected bool canSwitch;

    /// <summary>
    /// These four tables are indexed by mask level minus one and have seven entries each, so that
    /// level must be 1 to 7.
    /// </summary>
    protected float[] bendModifiers = new float[] { 1, 0.95f, 0.9f, 0.85f, 0.8f, 0.75f, 0.7f };
    protected float[] pows = new float[] { 0.8f, 0.75f, 0.7f, 0.68f, 0.67f, 0.66f, 0.65f };
    protected int[] worldVals = new int[] { 5, 10, 15, 30, 50, 70, 100, 130, 160, 200, 250 };
    protected float[] moveSpeeds = new float[] { 5,6,7,7.5f, 8, 8.5f, 9 };
    /// <summary>
    /// Fraction of the party cleared on a world switch; Initialize overwrites it from
    /// removePeopleFactors.
    /// </summary>
    protected float switchRemoveFactor = 0.4f;
    protected float[] removePeopleFactors = new float[] { 0.4f, 0.45f, 0.5f, 0.525f, 0.55f, 0.575f, 0.6f };

    protected Color startColor;
    protected Color destColor;
    protected float colorChangeStart;
    protected float currentColorChangeSpeed;
    protected bool blowingIn = true;
    /// <summary>
    /// Sticks needed per level: level 0 ends at 10 sticks, level 1 at 20, and so on.
    /// </summary>
    protected int colorChangeNumber = 10;
    protected float colorChangeSpeed = 0.5f;
    protected float camBend;
    protected float camBendStrength = 1;

    public WorldsMapping worldsMapping;

    public PlayerID PlayerId;
    public PlayerBot botScript;
    private bool isBot;

    /// <summary>
    /// When alreadyContinued is set, continueMaxVal (the people count at death) is added to the
    /// count used for stage strength.
    /// </summary>
    protected bool alreadyContinued;
    protected float continueMaxVal;
    protected bool prevCanSpawn = true;

    public bool IsBot { get { return isBot; } }

    public float CurrentPartyFactor { get { return currentPartyFactor; } }

    private int currentWorldIndex;

    public PlayerManager PlayerManager {
        get {
            return playerManager;
        }
    }

    public FastRandom Randomizer
    {
        get
        {
            return playerManager.Randomizer;
        }
    }

    private PlayerManager playerManager;
    /// <summary>
    /// Stays -1 until Initialize resolves this player's named layer.
    /// </summary>
    private int layerId = -1;

    public void SetPlayerManager(PlayerManager pManager)
    {
        playerManager = pManager;
    }

    public void EnableBot()
    {
        isBot = true;
        botScript.EnableBot();
    }

    public void DisableBot()
    {
        isBot = false;
        botScript.DisableBot();
    }

    /// <summary>
    /// Keeps GetNearestPersonDirection from handing out a deliberately reversed direction twice in
    /// a row.
    /// </summary>
    private bool wasRandomized;

    /// <summary>
    /// Compares every connected member with every incoming person by horizontal distance, using the
    /// incoming person's destination when it has one and its current position otherwise. The side
    /// of the closest incoming person wins; for example, distances of 3 to a left arrival and 1.5
    /// to a right one give RIGHT.
    /// </summary>
    public Direction GetNearestPersonDirection()
    {
        // int.MaxValue is converted to float, so it is larger than any distance measured here.
        float moveFactor = int.MaxValue;
        Direction dir = Direction.NONE;

        List<Person> tempPeople = partyPeople.getTempPeople();
        List<Person> connectedPeople = partyPeople.getConnectedPeople();

        foreach (Person pp in connectedPeople)
        {
            foreach (Person op in tempPeople)
            {
                float tttM = float.MaxValue;

                if(op.DestinationTransform != null)
                {
                    tttM = Mathf.Abs(pp.transform.position.x - op.DestinationTransform.position.x);
                }
                else
                {
                    tttM = Mathf.Abs(pp.transform.position.x - op.transform.position.x);
                }

                if (tttM < moveFactor)
                {
                    moveFactor = tttM;
                    dir = op.isLeft() ? Direction.LEFT : Direction.RIGHT;
                }
            }
        }

        // With no incoming or no connected people nothing is compared, and a random side is
        // returned instead.
        if(dir == Direction.NONE)
        {
            return GetRandomPersonDirection();
        }

        // About one call in four returns the opposite side, but never twice in a row, because
        // wasRandomized is cleared only on a normal return.
        if(!wasRandomized && UnityEngine.Random.value > 0.75f)
        {
            wasRandomized = true;
            return (dir == Direction.LEFT) ? Direction.RIGHT : Direction.LEFT;
        }

        wasRandomized = false;
        return dir;
    }

    /// <summary>
    /// When the party leans further than maxFactor, the side opposite the lean is returned: a
    /// positive factor gives LEFT, a negative one RIGHT. Otherwise the nearest-person logic
    /// decides.
    /// </summary>
    public Direction GetBetterBalancePersonDirection(float maxFactor)
    {
        if (Mathf.Abs(currentPartyFactor) > maxFactor)
        {
            wasRandomized = false;
            return currentPartyFactor > 0 ? Direction.LEFT : Direction.RIGHT;
        }

        return GetNearestPersonDirection();
    }

    public Direction GetRandomPersonDirection()
    {
        wasRandomized = false;
        return UnityEngine.Random.value > 0.5f ? Direction.LEFT : Direction.RIGHT;
    }

    public void DisablePartyColliders()
    {
        partyPeople.DisableColliders();
    }

    public void EnablePartyColliders()
    {
        partyPeople.EnableColliders();
    }

    void Start()
    {
        gameEngine = GameEngine.Instance;
        transform.localPosition = new Vector3(0, 0, 0);
    }

    protected void initBacks()
    {
        currentWorld.spawnInitialGrounds(partyPeople.leftSpawnPoint, partyPeople.rightSpawnPoint);
        backSprites = currentWorld.transform.GetComponentsInChildren<PackedSprite>();
    }

    /// <summary>
    /// Brightness falls off with depth as 10/(spriteZ - camZ), clamped to 0.01..1. A sprite 20
    /// units ahead gets 0.5, halfway from minColor to maxColor. Sprites within 10 units get full
    /// maxColor, and sprites behind the camera give a negative value that clamps to 0.01.
    /// </summary>
    public void updateBackColor(float camZ)
    {
        prevCamZ = camZ;
        foreach (PackedSprite spr in backSprites)
        {
            float dist = spr.transform.position.z - camZ;
            dist /= 10f;
            dist = 1 / dist;
            dist = Mathf.Clamp(dist, 0.01f, 1f);

            spr.SetColor(Color.Lerp(minColor, maxColor, dist));
        }

        // Ground pieces that the world spawns as the camera moves receive the same colour range.
        currentWorld.checkSpawnGround(camZ, minColor, maxColor);
    }

    public List<Person> getPeople()
    {
        return partyPeople.getConnectedPeople();
    }

    public void StartPlaying()
    {
        experience = 0;
        envState = EnvState.PLAYING;

        playerManager.ShowMessage("WELCOME TO THE " + currentWorld.worldName);

        if (isBot)
        {
            botScript.EnableBot();
        }
    }

    /// <summary>
    /// Setting colorChangeStart to 1 means handleColorDiffing does not fade, so the level 0 colour
    /// appears at once.
    /// </summary>
    public void ShowLevelColor()
    {
        maxColor = getColor(0);
        destColor = maxColor;
        colorChangeStart = 1;
        updateToColor(maxColor);
    }

    /// <summary>
    /// An ended run stays ended; only a running or waiting state becomes STOPED.
    /// </summary>
    public void StopPlaying()
    {
        if (envState != EnvState.END)
        {
            envState = EnvState.STOPED;

            partyPeople.StopAnimations();
        }
    }

    public bool isEnded()
    {
        return envState == EnvState.END;
    }

    public float getExperience()
    {
        return experience;
    }

    /// <summary>
    /// After a stop, the bend eases back toward zero with a per-frame lerp weight of deltaTime*2
    /// while the party keeps showing it.
    /// </summary>
    void Update()
    {
        if (isPlaying())
        {
            handleSpawnNext();
        }
        else if(envState == EnvState.STOPED)
        {
            currentBendFactor = Mathf.Lerp(currentBendFactor, 0, Time.deltaTime * 2f);
            partyPeople.handleOnlyBend(GetCurrentBendFactor());
        }

        // Colour fades advance in every state, so a fade started before a stop still completes.
        handleColorDiffing();
    }

    /// <summary>
    /// While playing with party collisions off, the bend is driven by remote updates. This ensures
    /// UpdateBendLerp runs once per frame even when OnUpdatePlayer did not call it that frame.
    /// </summary>
    private void LateUpdate()
    {
        if(envState == EnvState.PLAYING && !partyPeople.IsCollisionEnabled)
        {
            if(!wasLerpUpdated)
            {
                UpdateBendLerp();
            }

            wasLerpUpdated = false;
        }
    }

    /// <summary>
    /// ind must be within 0..6 to fit bendModifiers.
    /// </summary>
    protected float getBendModifier(int ind)
    {
        return bendModifiers[ind];
    }

    protected float getPow(int ind)
    {
        return pows[ind];
    }

    public int LayerID { get { return layerId; } }

    /// <summary>
    /// Derives the mask level from the player's mask, then uses it to pick move speed, stage
    /// exponent and removal fraction from the tables. The bend modifier instead uses mask.moc
    /// directly. Finally it builds the first world and resets spawn state.
    /// </summary>
    public void Initialize()
    {
        // Player layers are named from 1, so One with enum value 0 gets "Player1".
        layerId = LayerMask.NameToLayer("Player" + (int)(PlayerId + 1));

        peopleGenerator.SetEnvironment(this);
        
        envState = EnvState.WAIT;
        gameEngine = GameEngine.Instance;

        masksIds = new List<int>();
        Mask mask = gameEngine.getCurrentMaskPrefab(GameManager.Instance.GetPlayerMaskID((int)PlayerId));
        int ind = gameEngine.getMaskMoc(mask.maskId) - 1;
        partyPeople.init(gameEngine.getPlayerPrefab((int)PlayerId), this, GameManager.Instance.GetPlayerMaskID((int)PlayerId),moveSpeeds[ind]);

        currentBendSpeed = baseBendSpeed * getBendModifier(mask.moc - 1);
        currentPow = getPow(ind);
        switchRemoveFactor = removePeopleFactors[ind];

        // Everything starts black until ShowLevelColor or a level fade sets a colour.
        maxColor = Color.black;

        // In multiplayer modes all players start in the game manager's world; in single mode the
        // mask decides the starting world.
        if(GameManager.Instance.GameMode != GameMode.Single)
        {
            currentWorldIndex = GameManager.Instance.StartWorldID;
        }
        else
        {
            currentWorldIndex = mask.startingLevelIndex;
        }

        initWorld(currentWorldIndex);

        prepareEnv();
        botScript.Initialize(this);
    }

    /// <summary>
    /// Resets per-world spawn state; it is called on first setup and after every world switch. The
    /// doors list is replaced without hiding the old doors, so switchWorld hides them first.
    /// </summary>
    protected void prepareEnv()
    {
        spawnedOnSides[0] = false;
        spawnedOnSides[1] = false;
        spawnedDoorsOnSides[0] = false;
        spawnedDoorsOnSides[1] = false;

        initBacks();

        currentDoors = new List<Doors>();

        
        spawnDoors = false;
        canSwitch = false;
        canSpawn = true;
    }

    public Person getPlayer()
    {
        return partyPeople.GetPlayer();
    }

    /// <summary>
    /// Strength is peopleCount^currentPow; for example, 16 people with exponent 0.75 gives 8. After
    /// a continue, the people count at death is added before raising to the power.
    /// </summary>
    protected float getCurrentStageStrength()
    {
        if (!alreadyContinued)
        {
            return Mathf.Pow(partyPeople.getPeopleNumber(), currentPow);
        }
        else
        {
            return Mathf.Pow(partyPeople.getPeopleNumber() + continueMaxVal, currentPow);
        }
    }

    /// <summary>
    /// Each side gets a new person only when neither a person nor doors are still travelling in on
    /// it. Doors are spawned only in the branch where person spawning is off.
    /// </summary>
    protected void handleSpawnNext()
    {

        if (canSpawn && Time.time - lastSpawnTime > currentSpawnTimeout)
        {
            for (int i = 0; i < spawnedOnSides.Length; i++)
            {
                if (!spawnedOnSides[i] && !spawnedDoorsOnSides[i])
                {
                    spawnNewPerson(i == 0);
                }
            }

            // Person spawning stays off once doors occupy both sides.
            if(spawnedDoorsOnSides[0] && spawnedDoorsOnSides[1])
            {
                canSpawn = false;
            }
        }
        else if (spawnDoors && Time.time - lastSpawnTime > currentSpawnTimeout)
        {
            for (int i = 0; i < spawnedDoorsOnSides.Length; i++)
            {
                if (!spawnedDoorsOnSides[i] && !spawnedOnSides[i])
                {
                    spawnNewDoors(i == 0);
                }
            }
        }

        // Locally simulated parties apply the bend here; remote-driven ones get it from the
        // LateUpdate lerp path instead.
        if (partyPeople.IsCollisionEnabled) {
            partyPeople.handleBend(GetCurrentBendFactor());
        }

        playTime += Time.deltaTime;

        // Step sounds speed up with tilt times move speed.
        handleStep(GetCurrentBendFactor() * partyPeople.getMoveSpeed());
    }

    public void onOpenDoors(Doors dr)
    {
        gameEngine.onOpenDoors(dr, (int)PlayerId);
    }

    /// <summary>
    /// Reports a real switch for player one or a bot. It then hides the doors, bumps the level and
    /// starts its colour fade, and clears a share of the party. Next it spawns the new world at the
    /// player's x, retires the old world and resets spawn state. Fake switches replay remote ones,
    /// so they are not reported again.
    /// </summary>
    public void switchWorld(Doors doors, bool isFake)
    {
        if(!isFake)
        {
            if (PlayerId == PlayerID.One || isBot)
            {
                bool left = doors.transform.position.x < partyPeople.GetPlayer().transform.position.x;
                GameManager.Instance.SendDoorSwitch((int)PlayerId, left);
            }
        }

        hideDoors();

        currentLevel++;
        handleLevelChange(currentLevel, colorChangeSpeed);

        prevLevel = currentLevel;

        // The cast truncates; for example, 7 people times 0.4 is 2.8, so 2 are cleared.
        partyPeople.clearPeople(currentWorld.bottomPart.transform, doors.transform, (int)(partyPeople.getPeopleNumber() * switchRemoveFactor));

        World newWorld = getWorld(doors.worldId);
        GameObject newRoot = (GameObject)Instantiate(newWorld.gameObject);
        newRoot.transform.position = new Vector3(partyPeople.GetPlayer().transform.position.x, currentWorld.transform.position.y, currentWorld.transform.position.z);
        newRoot.transform.parent = currentWorld.transform.parent;

        currentWorld.hide();
        // The old world is destroyed 0.3 seconds after hide is called, so it still exists for that
        // time.
        Destroy(currentWorld.gameObject, 0.3f);

        currentWorld = newRoot.GetComponent<World>();
        currentWorld.Initialize(this);
        currentWorld.show();

        prepareEnv();

        // Later spawns and door destination lists read this index, so they follow the new world.
        currentWorldIndex = doors.worldId;

        playerManager.ShowMessage("WELCOME TO THE " + newWorld.worldName);
        lastSpawnTime = Time.time;

        updateBackColor(prevCamZ);
        GameManager.Instance.OnWorldSwitch((int)PlayerId);

        // Puts the new world on this player's layer so it matches the rest of this environment.
        EnvironmentFactory.SetLayer(currentWorld.gameObject, layerId);
    }

    /// <summary>
    /// Replaces any current world with a fresh instance of the prepared world at the origin and
    /// puts it on this player's layer.
    /// </summary>
    protected void initWorld(int worldId)
    {
        World newWorld = getWorld(worldId);
        GameObject newRoot = (GameObject)Instantiate(newWorld.gameObject);
        newRoot.transform.position = new Vector3(0f, 0, 0);
        newRoot.transform.parent = currentWorld.transform.parent;
        if(currentWorld != null)
        {
            Destroy(currentWorld.gameObject);
        }

        currentWorld = newRoot.GetComponent<World>();
        currentWorld.Initialize(this);

        EnvironmentFactory.SetLayer(newRoot.gameObject, layerId);
    }

    public bool canSwitchWorld()
    {
        return canSwitch;
    }

    /// <summary>
    /// Ids wrap around the prefab array; with 3 prefabs, id 4 maps to index 1.
    /// </summary>
    public World getWorld(int worldId)
    {
        return worldPrefabs[worldId % worldPrefabs.Length];
    }

    protected void hideDoors()
    {
        foreach (Doors dr in currentDoors)
        {
            dr.hide();
        }
    }

    /// <summary>
    /// Plays a step when more than stepVal/|val| seconds have passed; for example, a tilt of 0.5
    /// times a speed of 6 gives a step every 1/3 second. A value of zero plays none.
    /// </summary>
    protected void handleStep(float val)
    {

        if (val != 0 && Time.time - lastStepTime > stepVal / Mathf.Abs(val))
        {
            lastStepTime = Time.time;
            playerManager.PlayClip(ClipType.STEPS, -1);


        }
    }

    /// <summary>
    /// Spawns a door from the side's spawn point toward the edge member's outer hand, nudged 0.8
    /// forward in z. It draws a destination world id without replacement from the current world's
    /// mapping.
    /// </summary>
    protected void spawnNewDoors(bool left)
    {

        GameObject dr = Instantiate(doorsPrefab) as GameObject;
        Doors doors = dr.GetComponent<Doors>();
        doors.transform.parent = transform;
        Vector3 startPos = left ? partyPeople.leftSpawnPoint.position : partyPeople.rightSpawnPoint.position;
        Person dest = partyPeople.getDest(left);

        Vector3 destPos = getDestPosition(startPos, left ? dest.leftHand.position : dest.rightHand.position);
        destPos += new Vector3(0, 0, 0.8f);

        // The destination pool is refilled only for the first door of a world, so the two doors of
        // one world draw different ids while the pool has at least two.
        if (currentDoors.Count == 0)
        {
            destIds = new List<int>();

            int[] ids = worldsMapping.getIds(currentWorldIndex);
            destIds.AddRange(ids);
        }

        // NextDouble is below 1, so rand always lies in 0..Count-1.
        int rand = (int)(Randomizer.NextDouble() * destIds.Count);

        doors.init(this, left, destIds[rand], getCurrentColor());

        destIds.RemoveAt(rand);

        doors.setGoTo(startPos, destPos, false);
        doors.transform.parent = currentWorld.transform;

        spawnedDoorsOnSides[left ? 0 : 1] = true;
        currentDoors.Add(doors);

        EnvironmentFactory.SetLayer(doors.gameObject, layerId);
    }

    /// <summary>
    /// The counter is bumped before the check, so the 5th, 10th and later spawns ask for a special
    /// person; the &gt; 0 test is always true at that point.
    /// </summary>
    protected void spawnNewPerson(bool left)
    {
        spawnedPeople++;
        Person p = peopleGenerator.getNextPerson(currentWorldIndex, spawnedPeople % specialNumber == 0 && spawnedPeople > 0);
        p.transform.parent = currentWorld.bottomPart.transform;

        Vector3 startPos = left ? partyPeople.leftSpawnPoint.position : partyPeople.rightSpawnPoint.position;
        Person dest = partyPeople.getDest(left);

        Vector3 destPos = getDestPosition(startPos, left ? dest.leftHand.position : dest.rightHand.position);
        // The person is initialised with the party size at spawn time, and the target is computed
        // from the current edge member's hand.
        p.init(this, partyPeople.getPeopleNumber(), left, false);
        p.setGoTo(startPos, destPos, dest);
        partyPeople.addTempPerson(p);
        spawnedOnSides[left ? 0 : 1] = true;

        gameEngine.handleSpawned(left, p);

        EnvironmentFactory.SetLayer(p.gameObject, layerId);
    }

    /// <summary>
    /// After the group changes, every incoming person is retargeted from where it is now toward the
    /// new edge member's hand on its side.
    /// </summary>
    protected void updatePeopleOnStick()
    {
        List<Person> peopleTS = partyPeople.getTempPeople();

        for (int i = 0; i < peopleTS.Count; i++)
        {
            bool left = peopleTS[i].isLeft();
            Person dest = partyPeople.getDest(left);
            Vector3 destPos = getDestPosition(peopleTS[i].transform.position, left ? dest.leftHand.position : dest.rightHand.position);
            peopleTS[i].setGoTo(peopleTS[i].transform.position, destPos, dest);
        }
    }

    /// <summary>
    /// Removal covers a range reaching 5 units beyond each spawn point. Incoming people are
    /// retargeted because the edges moved, and the spawn timer restarts.
    /// </summary>
    protected void removePeople(int peop)
    {
        partyPeople.removePeople(partyPeople.leftSpawnPoint.position - Vector3.right * 5, partyPeople.rightSpawnPoint.position + Vector3.right * 5, peop, currentWorld.bottomPart.transform);
        lastSpawnTime = Time.time;
        updatePeopleOnStick();
        partyPeople.updateToStick();
    }

    public void removePeople()
    {
        removePeople(getCurrentMaxRemove());
    }

    protected int getCurrentMaxRemove()
    {
        return minToRem + (int)(Randomizer.NextDouble() * remDiff);
    }

    /// <summary>
    /// Picks a point on the line from the hand's x, at the start's y and z, back toward the start.
    /// For example, a start at x=10 and a hand at x=2 with rand 0.4 gives 2 + 8*0.4 = 5.2.
    /// </summary>
    protected Vector3 getDestPosition(Vector3 startPos, Vector3 dPos)
    {
        Vector3 intPos = new Vector3(dPos.x, startPos.y, startPos.z);
        Vector3 diff = startPos - intPos;
        float min;
        float max;
        getMinFactor(out min, out max);

        float rand = min + (float)Randomizer.NextDouble() * (max - min);
        return intPos + (diff * rand);
    }

    /// <summary>
    /// Bigger parties stop arrivals farther from the hand. min is 0.3+0.01n capped at 0.7, and max
    /// is 0.5+0.02n capped at 0.9; for example, 10 people give 0.4..0.7.
    /// </summary>
    protected void getMinFactor(out float min, out float max)
    {
        min = 0.3f;
        max = 0.5f;

        int peop = partyPeople.getPeopleNumber();

        min += peop * 0.01f;
        max += peop * 0.02f;

        min = Mathf.Clamp(min, 0.3f, 0.7f);
        max = Mathf.Clamp(max, 0.5f, 0.9f);
    }

    public int getScore()
    {
        return stickedNumber;
    }

    public List<int> getMasksIds()
    {
        return masksIds;
    }

    /// <summary>
    /// Levels past the colour table wrap around, so colours cycle.
    /// </summary>
    protected Color getColor(int level)
    {
        return levelColors[level % levelColors.Length];
    }

    public Color getCurrentColor()
    {
        return maxColor;
    }

    /// <summary>
    /// A new fade always starts from the colour currently shown, so an interrupted fade does not
    /// jump.
    /// </summary>
    protected void handleLevelChange(int level, float speed)
    {
        startColor = maxColor;
        destColor = getColor(level);

        colorChangeStart = 0;

        blowingIn = true;

        currentColorChangeSpeed = speed;
    }

    /// <summary>
    /// Progress grows by deltaTime times speed; at speed 0.5 a fade takes about 2 seconds.
    /// Color.Lerp clamps an overshoot past 1 on the last frame.
    /// </summary>
    protected void handleColorDiffing()
    {
        if (colorChangeStart < 1f)
        {
            colorChangeStart += Time.deltaTime * currentColorChangeSpeed;
            maxColor = Color.Lerp(startColor, destColor, colorChangeStart);

            updateToColor(maxColor);
                
        }
    }

    /// <summary>
    /// Pushes one colour to doors, party, generator, backgrounds and the player's sprites so that
    /// all of them stay in step.
    /// </summary>
    protected void updateToColor(Color cl)
    {
        maxColor = cl;

        foreach (Doors dr in currentDoors)
        {
            dr.setColor(maxColor);
        }

        partyPeople.changeColor(cl);
        peopleGenerator.changeColor(cl);
        updateBackColor(prevCamZ);

        playerManager.ColorSprites(cl);
    }

    /// <summary>
    /// Counts a joined person, feeds the bend and spawn rules, and decides whether the level's
    /// quota is met and doors should come next. It is ignored outside PLAYING.
    /// </summary>
    public void handleSticked(Person p, bool isLeft, bool isFake)
    {
        if (isPlaying() == false)
            return;

        // Only real local sticks by player one or a bot are sent; fake sticks replay remote ones.
        if (!isFake)
        {
            if (PlayerId == PlayerID.One || isBot)
            {
                GameManager.Instance.SendPlayerStick((int)PlayerId, isLeft);
            }
        }

        experience++;

        partyPeople.add(p, isLeft);
        p.setAnimFactor(partyPeople.getAnimFactor());
        updatePeopleOnStick();

        stickedNumber++;

        if (!masksIds.Contains(p.maskId))
        {
            masksIds.Add(p.maskId);
        }

        gameEngine.handleNumberChanged(stickedNumber, partyPeople.getMaxPeopleNumber(), p, (int)PlayerId);

        // Base speed grows by 0.1 per stick up to 3, then by 0.05 up to 4, then by 0.01; starting
        // from 2, it takes about 10 sticks to reach 3.
        if(baseBendSpeed < 3)
        {
            baseBendSpeed += 0.1f;
        }
        else if(baseBendSpeed < 4)
        {
            baseBendSpeed += 0.05f;
        }
        else
        {
            baseBendSpeed += 0.01f;
        }

        currentPartyFactor = partyPeople.getCurrentBendFactor();

        // Bend speed never drops below baseBendSpeed; a large lean either way times stage strength
        // can push it higher, e.g. factor -0.5, strength 4 gives 0.5*4*1.5 = 3.
        currentBendSpeed = Mathf.Max(baseBendSpeed, Mathf.Abs(currentPartyFactor) * getCurrentStageStrength() * 1.5f);

        // Frees this side so handleSpawnNext can send the next person there.
        spawnedOnSides[isLeft ? 0 : 1] = false;

        // People with the MAX_PEOPLE ability skip the extra second; otherwise the next spawn waits
        // the timeout plus one second.
        lastSpawnTime = Time.time + (p.specialAbility == Ability.MAX_PEOPLE ? 0 : 1);

        // Once the level's quota is met, people stop spawning, doors start and a world switch
        // becomes possible.
        if (shouldSpawnPeople())
        {
            canSpawn = true;
        }
        else
        {
            spawnDoors = true;
            canSpawn = false;
            canSwitch = true;
        }

        if(isBot)
        {
            botScript.RefreshDestination();
        }
    }

    /// <summary>
    /// The threshold is (level+1)*10 against a cumulative count; for example, level 1 needs 20
    /// sticks in total.
    /// </summary>
    protected bool shouldSpawnPeople()
    {
        return stickedNumber < (currentLevel + 1) * colorChangeNumber;
    }

    public void handleMaskDropped()
    {
        // Avoids stacking drop sounds while one is still playing.
        if (!playerManager.soundPlayer.IsPlaying(ClipType.DROP))
        {
            playerManager.PlayClip(ClipType.DROP, -1);
        }
    }

    /// <summary>
    /// Spawn points sit spawnMargin outside the given edge, so arrivals start out of view.
    /// </summary>
    public void setLeftSide(float point)
    {
        partyPeople.leftSpawnPoint.position = new Vector3(point - spawnMargin, partyPeople.leftSpawnPoint.position.y, partyPeople.leftSpawnPoint.position.z);
    }

    public void setRightSide(float point)
    {
        partyPeople.rightSpawnPoint.position = new Vector3(point + spawnMargin, partyPeople.rightSpawnPoint.position.y, partyPeople.rightSpawnPoint.position.z);
    }

    public bool isPlaying()
    {
        return envState == EnvState.PLAYING;
    }

    public float GetCurrentBendFactor()
    {
        return currentBendFactor;
    }

    /// <summary>
    /// Camera bend is scaled by 1/35; an input of 35 with strength 1 changes the tilt by 1 per
    /// second.
    /// </summary>
    public void setCamBend(float cb)
    {
        camBend = cb / 35 * camBendStrength;
    }

    /// <summary>
    /// For locally simulated play, the tilt drifts each frame. A nonzero camera bend replaces the
    /// party lean; otherwise the drift is lean times stage strength. Above 0.8 the controller
    /// rumbles if this player has one, and at ±1 the run ends.
    /// </summary>
    public void handleEnv()
    {
        if (isPlaying() && partyPeople.IsCollisionEnabled)
        {
            currentPartyFactor = partyPeople.getCurrentBendFactor();
            if(camBend != 0)
            {
                currentBendFactor += Time.deltaTime * camBend;
            }
            else
            {
                currentBendFactor += Time.deltaTime * currentPartyFactor * getCurrentStageStrength();
            }

            if(Mathf.Abs(currentBendFactor) > 0.8f && SteamControllerManager.Instance.controllerCount > (int)PlayerId)
            {
                SteamControllerManager.Instance.Rumble(RumbleType.BadMove, (int)PlayerId);
            }

            if (currentBendFactor <= -1 || currentBendFactor >= 1)
            {
                handleEnd(currentBendFactor <= -1);
            }
        }
    }

    /// <summary>
    /// value scales the rate through Lerp, which clamps it to 0..1; with a speed of 2 and a value
    /// of 0.5 the tilt moves 1 per second. Holding left ends the run at -1, holding right at +1.
    /// </summary>
    public void handleHold(Direction dir, float value)
    {
        if (isPlaying())
        {
            if (dir == Direction.LEFT)
            {
                partyPeople.start();

				currentBendFactor -= Time.deltaTime * Mathf.Lerp(0, currentBendSpeed, value);

                if(currentBendFactor <= -1)
                {
                    handleEnd(true);
                }
            }
            else if (dir == Direction.RIGHT)
            {
                partyPeople.start();

				currentBendFactor += Time.deltaTime * Mathf.Lerp(0, currentBendSpeed, value);

                if (currentBendFactor >= 1)
                {
                    handleEnd(false);
                }
            }
        }
    }

    public float getCurrentTime()
    {
        return playTime;
    }

    public int getPeopleMax()
    {
        return partyPeople.getMaxPeopleNumber();
    }

    public int getPeopleNumber()
    {
        return partyPeople.getPeopleNumber();
    }

    /// <summary>
    /// Ends a locally simulated run on the given side. The people count and spawn flag are saved
    /// for a later continue, then the party dies and the manager is told. In online mode only
    /// player one or a bot reports the death to the multiplayer manager.
    /// </summary>
    public void handleEnd(bool left)
    {
        if (envState == EnvState.PLAYING && partyPeople.IsCollisionEnabled)
        {
            continueMaxVal = partyPeople.getPeopleNumber();
            prevCanSpawn = canSpawn;
            canSpawn = false;
            spawnedOnSides[0] = false;
            spawnedOnSides[1] = false;

            partyPeople.handleDied(left);
            envState = EnvState.END;

            GameManager.Instance.PlayerDied((int)PlayerId, false);

            if (GameManager.Instance.GameMode == GameMode.Online)
            {
                if (PlayerId == PlayerID.One || isBot)
                {
                    MultiplayerManager.Instance.PlayerDied(PlayerId);
                }
            }

            if (SteamControllerManager.Instance.controllerCount > (int)PlayerId)
            {
                SteamControllerManager.Instance.Rumble(RumbleType.OnDied, (int)PlayerId);
            }

            // Disabling the bot also stops its script from sending further input.
            DisableBot();
        }
    }

    /// <summary>
    /// Ends a run driven by remote state. It does not require collisions, takes the side from the
    /// sign of the tilt and sends no online death report.
    /// </summary>
    public void FakeHandleEnd()
    {
        if (envState == EnvState.PLAYING)
        {
            bool left = currentBendFactor < 0;

            continueMaxVal = partyPeople.getPeopleNumber();
            prevCanSpawn = canSpawn;
            canSpawn = false;
            spawnedOnSides[0] = false;
            spawnedOnSides[1] = false;

            partyPeople.handleDied(left);
            envState = EnvState.END;

            GameManager.Instance.PlayerDied((int)PlayerId, false);

            if (SteamControllerManager.Instance.controllerCount > (int)PlayerId)
            {
                SteamControllerManager.Instance.Rumble(RumbleType.OnDied, (int)PlayerId);
            }

            DisableBot();
        }
    }

    private float destBendValue;
    private bool wasLerpUpdated = false;

    /// <summary>
    /// Moves the tilt toward the networked value with a lerp weight of deltaTime*20, about a third
    /// of the gap per frame at 60 fps, and marks the frame as updated.
    /// </summary>
    private void UpdateBendLerp()
    {
        currentBendFactor = Mathf.Lerp(currentBendFactor, destBendValue, Time.deltaTime * 20);

        partyPeople.HandleBendLerp(currentBendFactor);
        wasLerpUpdated = true;
    }

    /// <summary>
    /// Applies a remote player's position, speed and target bend while playing; the bend is eased
    /// in rather than set directly.
    /// </summary>
    public void OnUpdatePlayer(float posX, float speed, float bend)
    {
        if(envState == EnvState.PLAYING)
        {
            partyPeople.UpdatePosition(posX);
            partyPeople.UpdateMoveSpeed(speed);
            destBendValue = bend;
            UpdateBendLerp();
        }
    }

    public void HandleFakeStick(bool isLeft)
    {
        if(envState == EnvState.PLAYING)
        {
            partyPeople.HandleFakeStick(isLeft);
        }
    }

    /// <summary>
    /// Finds the first door on the requested side of the player and replays the switch through it,
    /// so only one door reacts.
    /// </summary>
    public void HandleFakeDoorSwitch(bool isLeft)
    {
        if(envState == EnvState.PLAYING && currentDoors != null && currentDoors.Count > 0)
        {
            foreach(Doors d in currentDoors)
            {
                if(d.transform.position.x < partyPeople.GetPlayer().transform.position.x && isLeft)
                {
                    d.HandleFakeSwitch();
                    break;
                }
                else if(d.transform.position.x > partyPeople.GetPlayer().transform.position.x && !isLeft)
                {
                    d.HandleFakeSwitch();
                    break;
                }
            }
        }
    }
}
