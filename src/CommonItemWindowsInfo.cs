/*
 * Holds a parameterless constructor and MoveBack and MoveForward methods, all with empty bodies.
 */
using UnityEngine;

public class CommonItemWindowsInfo
{
    public CommonItemWindowsInfo()
    {
    }

    public void MoveBack()
    {
    }

    public void MoveForward()
    {
    }
}
