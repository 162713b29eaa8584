/*
 * Destroys the attached game object a set number of seconds after it starts.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float time;
    
    void Start()
    {
       Destroy(gameObject,time);
    }
}
