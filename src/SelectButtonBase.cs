/*
 * Lists button selection modes and declares a parameterless Callback delegate.
 */
using UnityEngine;

public enum ButtonSelectType
{
  eNone,
  eToggle,
  eRadio,
}

public delegate void Callback();
