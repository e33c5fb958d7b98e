/*
 * Outline shapes that one wash press can cut into the dirt.
 */
using UnityEngine;

public enum HoleType { Box, Circle, Parabola }
