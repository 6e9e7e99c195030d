using System.Security.Cryptography;
using UnityEngine;
