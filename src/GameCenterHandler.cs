/*
 * Holds scene references to one background texture and three button textures.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class GameCenterHandler : MonoBehaviour
{
	public GUITexture gameCenterBG;
	
	public GUITexture[] buttonTextures = new GUITexture[3];
}
