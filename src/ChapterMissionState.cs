/*
 * Only two values exist: ePlaying 0, with three aliases, and eComplete 1.
 */
using UnityEngine;

public enum ChapterMissionState
{
  ePlaying,
  eComplete,
  eProgress = ePlaying,
  eIncomplete = ePlaying,
  eStart = ePlaying,
}
