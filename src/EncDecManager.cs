using System.Security.Cryptography;
using UnityEngine;
using SERVER.ENCRYPTKEYS;
