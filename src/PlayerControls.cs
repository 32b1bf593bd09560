/*
 * A PlayerControlsBase with no additions, listed under Input/PlayerControls in the component menu.
 */
using UnityEngine;

[AddComponentMenu("Input/PlayerControls")]
public class PlayerControls : PlayerControlsBase
{
}
