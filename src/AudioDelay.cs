/*
 * Named delay steps, each 4410 above the last; MAX is ten times Ten.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public enum AudioDelay : int {
	Zero = 0,
	One = 4410,
	Two = 8820,
	Three = 13230,
	Four = 17640,
	Five = 22050,
	Six = 26460,
	Seven = 30870,
	Eigth = 35280,
	Nine = 39690,
	Ten = 44100,
	MAX = 441000,
}
