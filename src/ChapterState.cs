/*
 * Lists chapter lock states; eNone is 2, so the default is eLock.
 */
using UnityEngine;


public enum ChapterState
{
  eLock,
  eOpen,
  eNone,
}
