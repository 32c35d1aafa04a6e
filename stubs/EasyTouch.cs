// Stand-in for EasyTouch (touch joystick and buttons): the joystick state its messages carry.
using UnityEngine;

public class MovingJoystick
{
	public Vector2 joystickAxis, joystickValue;
}
