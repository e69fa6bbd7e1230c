using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang; 
