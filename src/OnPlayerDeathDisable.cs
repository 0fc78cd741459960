using UnityEngine;

public class OnPlayerDeathDisable : MonoBehaviour
{
    //Subscribe the Disable method to our PlayerDeath reset event
    private void OnEnable()
    {
        PlayerDeath.OnReset += Disable;
    }

    //Unsubscribe the Disable method from our PlayerDeath reset event
    private void OnDisable()
    {
        PlayerDeath.OnReset -= Disable;
    }

    //Disable our game object
    private void Disable()
    {
        gameObject.SetActive(false);
    }
}
