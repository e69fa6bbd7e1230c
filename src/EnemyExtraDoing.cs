using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy's weapon and looks. The weapon props sit in the hand (weaponDummy): the gun, and the bomb
/// that a thrower holds until it throws it. Attack fires the weapon of the set kind at the target:
/// the fire sound, and the shot (bulletObjects[kind]) flying from the hand to the target, thrown in an
/// arc (mode 0) or straight (mode 1); a gun drops a shell. The AI's data decides the damage; the shot
/// is what the player sees coming, and StopBulletPath takes it away. Big-head mode grows the head,
/// and its hitbox, for a time.
/// </summary>
[Serializable]
public class EnemyExtraDoing : MonoBehaviour
{
	public Transform weaponDummy;
	public GameObject gunObject;
	public GameObject bombObject;
	public GameObject[] bulletObjects = new GameObject[0];
	public GameObject shellObject;
	public AudioClip[] fireSounds = new AudioClip[0];
	public Transform headTransform;
	public float bulletSpeed = 20f;
	public float bigHeadScale = 2f;

	protected int weaponsKind;
	protected int direction;
	protected Transform target;
	protected GameObject gunDummy;
	protected GameObject bombDummy;
	protected GameObject bullet;
	protected ArrayList shells = new ArrayList();
	protected float bigHeadTime;
	protected Vector3 headScale = Vector3.one;

	public virtual void Awake()
	{
		if (headTransform != null)
			headScale = headTransform.localScale;
	}

	public virtual void SetDirection(int dir) { direction = dir; }
	public virtual void SetTarget(Transform t) { target = t; }
	public virtual void SetWeaponsKind(int kind) { weaponsKind = kind; }
	public virtual int GetWeaponsKind() { return weaponsKind; }

	public virtual void AddDummyObject()
	{
		AddDummyObject(true, false);
	}

	// Puts the gun and/or the bomb to throw in the hand.
	public virtual void AddDummyObject(bool isGun, bool isBomb)
	{
		if (isGun && gunDummy == null)
			gunDummy = attach(gunObject);
		if (isBomb && bombDummy == null)
			bombDummy = attach(bombObject);
	}

	protected virtual GameObject attach(GameObject prop)
	{
		if (prop == null || weaponDummy == null)
			return null;
		GameObject go = (GameObject)Instantiate(prop, weaponDummy.position, weaponDummy.rotation);
		go.transform.parent = weaponDummy;
		return go;
	}

	public virtual void Attack(int mode)
	{
		PlayFireSound();
		Vector3 start = (weaponDummy != null) ? weaponDummy.position : transform.position;
		// Without a target the shot goes the way the enemy moves.
		Vector3 end = (target != null) ? target.position : start + transform.forward * ((direction == AIAnimation_Base.DIRECTION_BACKWARD) ? -10f : 10f);
		GameObject shot = (weaponsKind < bulletObjects.Length) ? bulletObjects[weaponsKind] : null;
		if (shot != null)
		{
			StopBulletPath();
			bullet = (GameObject)Instantiate(shot, start, Quaternion.LookRotation(end - start));
			StartCoroutine(bulletPath(bullet, start, end, mode == 0));
		}
		if (mode == 0 && bombDummy != null)
		{
			// The bomb leaves the hand; a reload puts a new one there.
			Destroy(bombDummy);
			bombDummy = null;
		}
		else if (shellObject != null)
		{
			GameObject shell = (GameObject)Instantiate(shellObject, start, transform.rotation);
			shells.Add(shell);
			ShellAmountManager.Add(shell);
		}
	}

	protected virtual IEnumerator bulletPath(GameObject shot, Vector3 start, Vector3 end, bool isThrow)
	{
		float length = Vector3.Distance(start, end) / bulletSpeed;
		for (float t = 0; t < length && shot != null; t += Time.deltaTime)
		{
			Vector3 pos = Vector3.Lerp(start, end, t / length);
			if (isThrow)
				pos.y += Mathf.Sin(Mathf.PI * t / length) * 2f;
			shot.transform.position = pos;
			yield return null;
		}
		if (shot != null)
			Destroy(shot);
	}

	public virtual void StopBulletPath()
	{
		if (bullet != null)
			Destroy(bullet);
		bullet = null;
	}

	public virtual void DelShellsObject()
	{
		foreach (GameObject shell in shells)
			if (shell != null)
				Destroy(shell);
		shells.Clear();
	}

	public virtual void PlayFireSound()
	{
		if (weaponsKind >= fireSounds.Length || fireSounds[weaponsKind] == null)
			return;
		AudioSource source = GetComponent<AudioSource>();
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
		}
		source.volume = AudioAmountManager.GetManagerSoundVolume();
		source.PlayOneShot(fireSounds[weaponsKind]);
	}

	// Real seconds, so slow motion does not stretch it.
	public virtual void SetBigHeadMode(float time)
	{
		if (headTransform == null)
			return;
		bigHeadTime = time;
		headTransform.localScale = headScale * bigHeadScale;
	}

	public virtual void Update()
	{
		if (bigHeadTime <= 0 || Time.timeScale <= 0)
			return;
		bigHeadTime -= Time.deltaTime / Time.timeScale;
		if (bigHeadTime <= 0)
			headTransform.localScale = headScale;
	}
}
