using UnityEngine;

/// <summary>
/// Contains all the input info for the controller
/// add new keys here if there are changes
/// X = square on play station
/// Y = triangle on play station
/// A = x on play station
/// B = circle on play station
/// </summary>
[AddComponentMenu("Input/InputController")]
public class InputController: InputBase
{
}
