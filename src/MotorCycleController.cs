/*
 * Holds a serialized player Transform; its Start does nothing.
 */
using UnityEngine;

public class MotorCycleController : MonoBehaviour
{
    [SerializeField]
    private Transform player;

    void Start()
    {
        
    }
}
