/*
 * Serializable enum naming one of three axes: X, Y or Z.
 */
using System;
using UnityEngine;

[Serializable]
public enum ConstraintAxis
{
	X,
	Y,
	Z
}
