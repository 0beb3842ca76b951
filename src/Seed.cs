/*
 * A runner pickup that counts itself into the current RunnerStage's seeds when the ship touches
 * it.
 */
using UnityEngine;

public class Seed : MonoBehaviour
{
    public AudioClip PickupSound;

    private void OnTriggerEnter (Collider collider)
    {
        // This cast runs for every entering collider and throws when the current stage is not a
        // RunnerStage.
        RunnerStage stage = (RunnerStage)Core.Instance.CurrentLevel.CurrentStage;
        Ship ship = collider.GetComponent<Ship>();
        if (ship != null)
        {
            Debug.Log("Trigger:  Ship/Seed");
            // Deactivating afterwards makes each seed count once.
            stage.SeedsCollected++;
            stage.SpawnSeedEffect(transform);
            AudioManager.Instance.FX.Play(PickupSound);
            gameObject.SetActive(false);
        }
    }
}
