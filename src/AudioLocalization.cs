using UnityEngine;
using UnityScript.Lang;
