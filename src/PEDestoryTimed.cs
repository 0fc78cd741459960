/*
 * Defines a MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class PEDestoryTimed : MonoBehaviour
{
    void Start () {
        
    }
	
	void Update () {
	 
    }
}
