/*
 * Serializable enum naming seven control states, starting from waiting for a first touch.
 */
using System;
using UnityEngine;

[Serializable]
public enum ControlState
{
	WaitingForFirstTouch,
	WaitingForSecondTouch,
	MovingCharacter,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers
}
