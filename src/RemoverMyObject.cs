using System;
using UnityEngine;

/// <summary>
/// A Remover that removes its object removeTime seconds after it starts, without waiting for a call to
/// RemoveMyself.
/// </summary>
[Serializable]
public class RemoverMyObject : Remover
{
	public virtual void Start()
	{
		RemoveMyself();
	}
}
