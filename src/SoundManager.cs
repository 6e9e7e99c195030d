using UnityEngine;

using SERVER;
