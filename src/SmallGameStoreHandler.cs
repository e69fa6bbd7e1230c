using System;
using UnityEngine;

/// <summary>
/// The mini game's store page: a page that can open the remove-ads page (IAPHandler looks it up).
/// </summary>
[Serializable]
public class SmallGameStoreHandler : MonoBehaviour
{
}
