/*
 * Moves a door into place, then opens it once by turning its inner doors toward a fixed angle and
 * tells the environment about it; it can then ask the environment to switch worlds or shrink
 * itself away. init must run before Update, since it sets the environment and sprites the later
 * calls use.
 */
using UnityEngine;

public class Doors : SpawnedObject {
	public Transform innerDoors;
	protected Quaternion startRot;
	protected bool opened;
	protected float openTime;
	public GameObject[] worlds;
	public int worldId;
	protected Environment environment;
	protected bool switched;
	protected PackedSprite[] sprites;
	protected bool hiding;
	protected float hideTime;
	protected Vector3 startScale;

	protected Quaternion destRot = Quaternion.Euler(0, 179, 0);
	
	protected float rotSpeed = 1.0f;
	protected float hideSpeed = 3;
	
	public void init(Environment env, bool l, int wid, Color cl) {
		worldId = wid;
		environment = env;
		left = l;
		initForWorld(worldId);
		
		if (!left) {
			// A negative x scale mirrors the door for the right side.
			transform.localScale = new Vector3(-1, 1, 1);
		}
		sprites = GetComponentsInChildren<PackedSprite>();
		setColor(cl);
	}
	public void hide() {
		hiding = true;
		hideTime = 0;
		startScale = transform.localScale;
	}
	public void setColor(Color cl) {
		for (int i = 0; i < sprites.Length; i++) {
			sprites[i].SetColor(cl);
		}
	}
	public void handleOpen() {
		if (!opened) {
			opened = true;
			openTime = 0;
			startRot = innerDoors.localRotation;
			environment.onOpenDoors(this);
		}
	}
	public void goOutside(Vector3 l, Vector3 r) {
		if (left) {
			setGoTo(transform.position, l, false);
		} else {
			setGoTo(transform.position, r, false);
		}
	}
	#region HANDLING
	protected void initForWorld(int id) {
		for (int i = 0; i < worlds.Length; i++) {
			// The modulo wraps the id, so with 3 worlds, id 5 shows world 2.
			worlds[i].SetActive(i == id % worlds.Length);
		}
	}
	protected void handleOpeninig() {
		if (opened && openTime < 1) {
			openTime += Time.deltaTime * rotSpeed;
			innerDoors.localRotation = Quaternion.Slerp(startRot, destRot, openTime);
		}
	}
	public void handleSwitch() {
		// The switched flag makes this request happen at most once per door.
		if (!switched && opened && environment.canSwitchWorld() && !hiding) {
			switched = true;
			environment.switchWorld(this, false);
		}
	}
	public void HandleFakeSwitch() {
		// Unlike handleSwitch, this skips every check and passes true.
		switched = true;
		environment.switchWorld(this, true);
	}
	#endregion
	void Update() {
		handleOpeninig();
		handleMoving();
		// Doors open once they reach their place.
		if (!moving && !hiding) handleOpen();
		if (hiding) {
			hideTime += Time.deltaTime * hideSpeed;
			// With hideSpeed 3, the scale reaches zero after about a third of a second, and Lerp
			// clamps so it stays there.
			transform.localScale = Vector3.Lerp(startScale, Vector3.zero, hideTime);
		}
	}
}
