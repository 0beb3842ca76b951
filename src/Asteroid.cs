/*
 * Runner-stage obstacle that reacts when a ship enters its trigger. It removes one shield, or
 * marks the ship destroyed when no shields are left, then explodes and deactivates itself.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    public AudioClip ExplosionSound;

    private void OnTriggerEnter (Collider collider)
    {
        // The cast runs before the ship check, so it runs for any collider, and it assumes the
        // current stage is a RunnerStage.
        RunnerStage stage = (RunnerStage)Core.Instance.CurrentLevel.CurrentStage;
        Ship ship = collider.GetComponent<Ship>();
        if (ship != null)
        {
            Debug.Log("Trigger:  Ship/Asteroid");
            
            if (Core.Instance.Shields > 0)
            {
                Core.Instance.ModifyShields(-1);
            }
            else
            {
                stage.ShipDestroyed = true;
            }

            stage.SpawnExplosion(transform);
            AudioManager.Instance.FX.Play(ExplosionSound);
            gameObject.SetActive(false);
        }
    }
}
