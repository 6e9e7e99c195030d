using UnityEngine;
using COMMON;
