using System;
using UnityEngine;

/// <summary>
/// The result page at the end of the mini game.
/// </summary>
[Serializable]
public class SmallGameResultHandler : MonoBehaviour
{
}
