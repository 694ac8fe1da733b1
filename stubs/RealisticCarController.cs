// Stand-in for the Realistic Car Controller plug-in (vehicle physics, not rebuilt): only what src/ calls.
using System;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public void ResetCar()
    {
        Console.WriteLine("reset car " + name);
    }
}

public class RCC_MobileButtons : MonoBehaviour
{
    public RCC_CarControllerV3[] carControllers;
    public int controller;

    public void ChangeController(int index)
    {
        controller = index;
        Console.WriteLine("controller " + index);
    }
}

public class RCC_Camera : MonoBehaviour
{
    // The car that the camera follows; null lets it go.
    public Transform playerCar;
}
