/*
 * Unity component whose Salir method quits the application; Main does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class salir : MonoBehaviour
{
    public virtual void Salir()
    {
        Application.Quit();
    }

    public virtual void Main()
    {
    }
}
