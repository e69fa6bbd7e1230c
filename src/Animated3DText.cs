using System;
using UnityEngine;

/// <summary>
/// A floating text or picture in the scene (a kill's score, a pickup's gain): it follows
/// targetTransform (or stays where it was made) at posShift, rises, fades and removes itself after
/// lifeTime seconds.
/// </summary>
[Serializable]
public class Animated3DText : MonoBehaviour
{
	public Transform targetTransform;
	public Vector3 posShift;
	public float lifeTime = 1f;
	public float riseSpeed = 1f;

	private Vector3 startPosition;
	private float time;

	public virtual void Start()
	{
		startPosition = transform.position;
	}

	public virtual void Update()
	{
		time += Time.deltaTime;
		Vector3 basePosition = (targetTransform != null) ? targetTransform.position : startPosition;
		transform.position = basePosition + posShift + Vector3.up * riseSpeed * time;
		if (renderer != null)
		{
			Color color = renderer.material.color;
			color.a = Mathf.Clamp01(1 - time / lifeTime);
			renderer.material.color = color;
		}
		if (time >= lifeTime)
			Destroy(gameObject);
	}
}
