/*
 * Unity component whose OnDestroy, Awake and Start hooks have empty bodies.
 */
using UnityEngine;

public class TransitionController : MonoBehaviour
{
    private void OnDestroy()
    {

    }

    private void Awake()
    {

    }

    void Start()
    {

    }
}
