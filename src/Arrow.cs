/*
 * Declares a two-value arrow direction and a parameterless fade callback.
 */
using UnityEngine;

public enum ArrowDirection { left, right };

public delegate void FadeCallback ();
