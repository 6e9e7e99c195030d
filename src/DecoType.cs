/*
 * Lists decoration kinds; eNone, value zero, is the default.
 */
using UnityEngine;

public enum DecoType
{
  eNone,
  eGrass01,
  eFlower01,
  eStone01,
}
