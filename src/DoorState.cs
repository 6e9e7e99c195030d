/*
 * Lists door states; eNone is 2, so an unset value means eClose.
 */
using UnityEngine;


public enum DoorState
{
  eClose,
  eOpen,
  eNone,
}
