// Stand-in for the Xperia Play device plug-in (the device is not available here): the slide-out
// keypad and its analogue stick, read from the host's keys. DeviceConnected tells whether the device is
// there (off by default; the host's --xperia option and tests turn it on).
// Keys: arrows = d-pad (1 up, 2 down, 4 left, 8 right), Return = start (16), Space = select (32),
// Menu = menu (64), Q/E = left/right shoulder (128/256), C = circle (512), X = cross (1024),
// S = square (2048), T = triangle (4096); I/J/K/L push the left stick up/left/down/right.
using System.Collections.Generic;
using UnityEngine;

public class XperiaPlayInput : MonoBehaviour
{
	public static XperiaPlayInput instance;
	public static bool DeviceConnected;

	static readonly KeyValuePair<KeyCode, int>[] keyBits = {
		new KeyValuePair<KeyCode, int>(KeyCode.UpArrow, 1), new KeyValuePair<KeyCode, int>(KeyCode.DownArrow, 2),
		new KeyValuePair<KeyCode, int>(KeyCode.LeftArrow, 4), new KeyValuePair<KeyCode, int>(KeyCode.RightArrow, 8),
		new KeyValuePair<KeyCode, int>(KeyCode.Return, 16), new KeyValuePair<KeyCode, int>(KeyCode.Space, 32),
		new KeyValuePair<KeyCode, int>(KeyCode.Menu, 64), new KeyValuePair<KeyCode, int>(KeyCode.Q, 128),
		new KeyValuePair<KeyCode, int>(KeyCode.E, 256), new KeyValuePair<KeyCode, int>(KeyCode.C, 512),
		new KeyValuePair<KeyCode, int>(KeyCode.X, 1024), new KeyValuePair<KeyCode, int>(KeyCode.S, 2048),
		new KeyValuePair<KeyCode, int>(KeyCode.T, 4096)
	};

	// Aim steps for the d-pad: MovePos grows from MoveSpeed to EndMoveSpeed while a direction is held.
	public float MoveSpeed = 1f;
	public float EndMoveSpeed = 10f;
	public float StickVectorRatioX = 10f;
	public float StickVectorRatioY = 15f;
	public float StickVectorRatioMini = 25f;
	public Vector2 MovePos;
	float moveHeldTime;
	// A full push of the stick: the aim moves by StickReach / StickVectorRatio a frame, so a smaller
	// ratio (InputControl's higher sensitivities) aims faster.
	const float StickReach = 100f;

	public static bool IsXperiaPlayDeviceConnect() { return DeviceConnected; }

	// The keypad is slid out.
	public virtual bool GetKeyboardState() { return true; }

	public virtual bool GetKeyState(int key)
	{
		foreach (KeyValuePair<KeyCode, int> k in keyBits)
			if ((k.Value & key) != 0 && Input.GetKey(k.Key)) return true;
		return false;
	}

	public virtual bool GetMoveDirectionState() { return GetKeyState(1 | 2 | 4 | 8); }

	public virtual Vector2 GetLeftStickVectorPos()
	{
		Vector2 v = Vector2.zero;
		if (Input.GetKey(KeyCode.I)) v.y += 1;
		if (Input.GetKey(KeyCode.K)) v.y -= 1;
		if (Input.GetKey(KeyCode.J)) v.x -= 1;
		if (Input.GetKey(KeyCode.L)) v.x += 1;
		return new Vector2(v.x * StickReach / StickVectorRatioX, v.y * StickReach / StickVectorRatioY);
	}

	public virtual bool GetStickDownState() { return GetLeftStickVectorPos() != Vector2.zero; }

	public virtual void Update()
	{
		moveHeldTime = GetMoveDirectionState() ? moveHeldTime + Time.deltaTime : 0f;
		float step = Mathf.Lerp(MoveSpeed, EndMoveSpeed, moveHeldTime);
		MovePos = new Vector2(step, step);
	}
}
