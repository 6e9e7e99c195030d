using UnityEngine;

