/*
 * Declares three button states and a parameterless end callback delegate.
 */
using UnityEngine;

public enum ButtonState { normal, hover, armed };

public delegate void EndCallback ();
