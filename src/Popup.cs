/*
 * Base type for pooled popups; PopupManager's pool and SpawnPopup work with its subclasses.
 */
using UnityEngine;

public class Popup : PoolObject
{

}
