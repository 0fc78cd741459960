using UnityEngine;
using UnityEngine.UI;

public class ObjectTarget : MonoBehaviour
{
    //The object and it's representing image
    public GameObject Object;
    public Sprite Sprite;

    //Sets us as the target of the object to switch
    public void SetListTarget()
    {
        // Needs EnableObjectFromList.Instance to be awake before this is called.
        EnableObjectFromList.Instance.SetTarget(this);
    }
}
