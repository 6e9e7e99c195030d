using UnityEngine;
using SERVER;
