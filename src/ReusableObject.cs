/*
 * Base MonoBehaviour for pooled objects; subclasses define the spawn and unspawn hooks.
 */
using UnityEngine;

public abstract class ReusableObject : MonoBehaviour,IReusable
{
    public abstract void OnSpawn();

    public abstract void OnUnspawn();
}
