using UnityEngine;
using System.Web;

using JsonFx.Json;







