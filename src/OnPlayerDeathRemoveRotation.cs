using UnityEngine;

public class OnPlayerDeathRemoveRotation : MonoBehaviour
{
    //A list of transforms to reset our angles
    [SerializeField]
    private Transform[] transforms;

    //Subscribe our ZeroOutEulers to our reset event
    private void OnEnable()
    {
        PlayerDeath.OnReset += ZeroOutEulers;
    }

    //Unsubscribe our ZeroOutEulers to our reset event
    private void OnDisable()
    {
        PlayerDeath.OnReset -= ZeroOutEulers;
    }

    //Setting all transforms to have zero rotation
    private void ZeroOutEulers()
    {
        // Every listed transform goes back to zero rotation on reset, so leftover spin is not
        // carried into respawn.
        foreach (Transform _transform in transforms)
        {
            _transform.eulerAngles = Vector3.zero;
        }
    }
}
