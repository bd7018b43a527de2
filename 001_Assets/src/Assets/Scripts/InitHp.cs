/*
 * Attaching this component has no effect, because both of its methods are empty.
 */
using UnityEngine;

public class InitHp : MonoBehaviour
{
    private void Start()
    {
    }

    private void Init()
    {
    }
}
